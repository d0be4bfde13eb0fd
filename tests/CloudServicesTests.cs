using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.adjust.sdk;
using GameAnalyticsSDK;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Cloud save and load, push reminders, rate-us and the Adjust session results.</summary>
public class CloudServicesTests : GameTest, IDisposable
{
    static string Snapshot => Path.ChangeExtension(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"), ".snapshot.json");

    public new void Dispose()
    {
        File.Delete(Snapshot);
        base.Dispose();
    }

    void BootMenu(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Boot(("WatchedPlot", 1), ("Tutorial1", 1), ("Tutorial", 100));
        WaitForScene(2);
        Engine.Frame();
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>No error came from this scripts (other issues' markers may still throw in scene 2).</summary>
    static void NoErrorsFromServices() =>
        Assert.DoesNotContain(Engine.Errors, e => e.StackTrace != null &&
            new[] { "DataWindowCtr", "DataProcessWindowCtr", "CloudSave", "SyncSavedGame", "GamePushNotification", "RateUsCtr" }.Any(e.StackTrace.Contains));

    static UserProfiles Profile => GameContext.Instance.GetUserProfiles();

    static void CloudSave()
    {
        Run("tap Setting");
        Run("tap cloudSave");
        Run("tap SaveDataWindow/yes");
    }

    [Fact]
    public void CloudSaveKeepsTheGameAndShowsFinish()
    {
        BootMenu(("UserProfiles.gold", 500), ("LuckyPotionAmount", 3), ("IsMagicPotionUnlocked", 1));
        Run("tap Setting");
        Run("tap cloudSave");
        Assert.True(Shown("SaveDataWindow/quest") && !Shown("SaveDataWindow/finish"));
        Run("tap SaveDataWindow/yes");
        Engine.Frame();

        Assert.True(Shown("SaveDataWindow/finish") && !Shown("SaveDataWindow/processing") && !Shown("SaveDataWindow/quest"));
        var saved = JObject.Parse(File.ReadAllText(Snapshot));
        Assert.Equal(500, (int)saved["userProfile"]["gold"]);
        Assert.Equal((100, 3, 1), ((int)saved["TutorialPrgress"], (int)saved["LuckyPotionAmount"], (int)saved["IsMagicPotionUnlocked"]));
        Assert.NotNull(saved["storeProfile"]);
        Assert.NotNull(saved["achieveProfile"]);
        Run("tap SaveDataWindow/ok");
        Assert.False(Shown("SaveDataWindow"));
        Assert.False(Engine.QuitRequested);
        NoErrorsFromServices();
    }

    [Fact]
    public void CloudLoadReplacesTheLocalSaveThenCloseQuits()
    {
        BootMenu(("UserProfiles.gold", 500), ("DamagePotionAmount", 2));
        CloudSave();
        Run("tap SaveDataWindow/ok");
        Profile.Gold = 100;
        Profile.isRated = 1;
        GameContext.Instance.GetAchieveProfiles().killMonsters = 40;
        PlayerPrefs.SetInt("DamagePotionAmount", 0);
        PlayerPrefs.SetInt("Tutorial", 3);
        GameContext.Instance.SaveAll();

        Run("tap cloudLoad");
        Run("tap SyncDataWindow/yes");
        Engine.Frame();
        Assert.True(Shown("SyncDataWindow/finish"));
        Assert.Equal((500, 0, 0), (Profile.Gold, Profile.isRated, GameContext.Instance.GetAchieveProfiles().killMonsters));
        Assert.Equal((2, 100), (PlayerPrefs.GetInt("DamagePotionAmount"), PlayerPrefs.GetInt("Tutorial")));
        var file = JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
        Assert.Equal((500, 2), ((int)file["UserProfiles.gold"], (int)file["DamagePotionAmount"]));

        Run("tap SyncDataWindow/ok");
        Assert.True(Engine.QuitRequested);
        NoErrorsFromServices();
    }

    /// <summary>No and Cancel only close the load window; with no snapshot saved nothing changes.</summary>
    [Fact]
    public void CloudLoadCancelOnlyClosesAndAnEmptySnapshotChangesNothing()
    {
        BootMenu(("UserProfiles.gold", 300));
        Run("tap Setting");
        Run("tap cloudLoad");
        Run("tap SyncDataWindow/no");
        Assert.False(Shown("SyncDataWindow"));
        Assert.False(Engine.QuitRequested);

        Run("tap cloudLoad");
        Run("tap SyncDataWindow/yes");
        Engine.Frame();
        Assert.True(Shown("SyncDataWindow/finish"));
        Assert.Equal(300, Profile.Gold);
        NoErrorsFromServices();
    }

    [Fact]
    public void RemindersScheduledOnPauseAndCancelledOnResume()
    {
        BootMenu(("UserProfiles.stamina", 4));
        Engine.Pause(true);
        var energy = LocalNotification.Scheduled[1];
        Assert.Equal(TimeSpan.FromHours(6), energy.delay);
        foreach (var (id, days) in new[] { (2, 1), (3, 2), (4, 5), (5, 7) })
        {
            var due = DateTime.Now + LocalNotification.Scheduled[id].delay;
            Assert.True(Math.Abs((due - DateTime.Today.AddDays(days).AddHours(19)).TotalMinutes) < 1);
        }
        if (LocalNotification.Scheduled.TryGetValue(6, out var friday))
            Assert.Equal((DayOfWeek.Friday, 19), ((DateTime.Now + friday.delay).DayOfWeek, (DateTime.Now + friday.delay).Hour));

        LocalNotification.Tap(2);
        Engine.Pause(false);
        Engine.Frame();
        Assert.Empty(LocalNotification.Scheduled);
        Assert.Contains("design event: PushNotificationPressed24h", GameAnalytics.Sent);
        NoErrorsFromServices();
    }

    [Fact]
    public void NoEnergyReminderAtFullStamina()
    {
        BootMenu();
        Engine.Pause(true);
        Assert.False(LocalNotification.Scheduled.ContainsKey(1));
        Assert.True(LocalNotification.Scheduled.ContainsKey(2));
    }

    [Theory]
    [InlineData("rateUsConfirm", 1, "ClickRateUsConfirmLevel4", true)]
    [InlineData("notRate", 0, "ClickRateUsCancelLevel4", false)]
    public void RateUsOpensAndRatesOrCloses(string button, int rated, string analytics, bool store)
    {
        BootMenu();
        RateUsCtr.Instance.Open("Level4");
        Assert.True(Shown("RateUsPanel/contents"));
        Assert.Contains("design event: RateUsPanelOpenLevel4", GameAnalytics.Sent);

        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Run("tap " + button); }
        finally { Console.SetOut(console); }
        Engine.Wait(0.5f);

        Assert.False(Shown("RateUsPanel/contents") || Shown("RateUsPanel/BlackMask"));
        Assert.Contains("design event: " + analytics, GameAnalytics.Sent);
        Assert.Equal(rated, Profile.isRated);
        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
        Assert.Equal(rated, File.Exists(prefs) ? (int)JObject.Parse(File.ReadAllText(prefs))["UserProfiles.isRated"] : 0);
        Assert.Equal(store, output.ToString().Contains("Android currentActivity.RateUs()"));
        NoErrorsFromServices();
    }

    [Fact]
    public void RateUsOpensOnceAtEachMomentUntilRated()
    {
        // The third day of play, then the Fire hero chosen: the closed prompt pops in again.
        BootMenu(("UserProfiles.firstLoginDay", DateTime.Today.DayOfYear - 2), ("UserProfiles.huoyanUnlock", 1));
        Assert.Contains("design event: RateUsPanelOpenDay3", GameAnalytics.Sent);
        Run("tap notRate");
        Engine.Wait(0.5f);
        Run("tap character/button");
        Run("tap Right");
        Run("tap select");
        Engine.Wait(0.5f);
        Assert.Equal(Vector3.one, GameObject.Find("RateUsPanel/contents").transform.localScale);
        Assert.Contains("design event: RateUsPanelOpenFire", GameAnalytics.Sent);
        Run("tap notRate");
        // Each once only.
        Restart();
        WaitForScene(2);
        Engine.Frame();
        Assert.False(Shown("RateUsPanel/contents"));

        // Back on the menu with level 4 won; once rated, no moment opens it.
        Profile.curLevelIndex = 5;
        GameContext.Instance.SaveUserProfiles();
        Restart();
        WaitForScene(2);
        Engine.Frame();
        Assert.Contains("design event: RateUsPanelOpenLevel4", GameAnalytics.Sent);
        Run("tap rateUsConfirm");
        Profile.isRateUsEverShowDay3 = Profile.isRateUsEverShowLevel4 = 0;
        GameContext.Instance.SaveUserProfiles();
        Restart();
        WaitForScene(2);
        Engine.Frame();
        Assert.False(Shown("RateUsPanel/contents"));
        NoErrorsFromServices();
    }

    /// <summary>The Adjust SDK hands a session result over as a data map or a JSON string.</summary>
    [Theory]
    [InlineData("true", true)]
    [InlineData("False", false)]
    [InlineData("later", false)]
    [InlineData(null, false)]
    public void AdjustSessionFailureFromDataMap(string willRetry, bool expected)
    {
        var map = new Dictionary<string, string>
        {
            ["adid"] = "a1", ["message"] = "timeout", ["timestamp"] = "2026-01-02",
            ["jsonResponse"] = "{\"code\":\"x\",\"inner\":{\"n\":5}}",
        };
        if (willRetry != null) map["willRetry"] = willRetry;
        var failure = new AdjustSessionFailure(map);
        Assert.Equal(("a1", "timeout", "2026-01-02", expected), (failure.Adid, failure.Message, failure.Timestamp, failure.WillRetry));
        Assert.Equal("x", failure.JsonResponse["code"]);
        Assert.Equal("5", ((Dictionary<string, object>)failure.JsonResponse["inner"])["n"]);
        Assert.Equal("{\"code\":\"x\",\"inner\":{\"n\":\"5\"}}", failure.GetJsonResponse());
    }

    [Fact]
    public void AdjustSessionResultsFromJson()
    {
        var success = new AdjustSessionSuccess("{\"adid\":\"s1\",\"message\":\"ok\",\"timestamp\":\"t\",\"jsonResponse\":{\"k\":\"v\"}}");
        Assert.Equal(("s1", "ok", "t", "v"), (success.Adid, success.Message, success.Timestamp, success.JsonResponse["k"]));
        var failure = new AdjustSessionFailure("{\"adid\":\"f1\",\"willRetry\":true,\"jsonResponse\":\"not an object\"}");
        Assert.Equal(("f1", true), (failure.Adid, failure.WillRetry));
        Assert.Null(failure.JsonResponse);
        Assert.Null(new AdjustSessionSuccess("not json").Adid);
        Assert.Null(new AdjustSessionSuccess(new Dictionary<string, string> { ["jsonResponse"] = "[1]" }).JsonResponse);
        success.BuildJsonResponseFromString("{\"z\":\"1\"}");
        Assert.Equal("{\"z\":\"1\"}", success.GetJsonResponse());
    }
}
