/*
 * Debug panel whose buttons each read an integer from the paired input field and add it to the
 * player's profile or achievement counters. Each such change then calls SaveAll and refreshes the
 * user info display. The scroll view starts hidden and opens from the debug button. The unlock
 * button also rebuilds the encoded level results, so the first n+1 levels count as fully
 * completed.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugTest : MonoBehaviour
{
    public GameObject Scroll;
    public Button debugButton;
    public Button coin;
    public InputField coinInput;
    public Button diamond;
    public InputField diamondInput;
    public Button unlockN;
    public InputField unlockNInput;

    public Button stone;
    public InputField stoneInput;
    public Button combo;
    public InputField comboInput;
    public Button kill;
    public InputField killInput;
    public Button upgrade;
    public InputField upgradeInput;


    // Start is called before the first frame update
    void Start()
    {
        Scroll.SetActive(false);
        debugButton.onClick.AddListener(() => {
            Scroll.SetActive(true);
        });
        // The profile objects are fetched once here and captured by the handlers below, so each
        // click edits these same instances before SaveAll is called.
        GameContext ctx = GameContext.Instance;
        UserProfiles userInfo = ctx.GetUserProfiles();
        AchievementProfiles achieveInfo = ctx.GetAchieveProfiles();
        stone.onClick.AddListener(() =>
        {
            // int.Parse throws on empty or non-numeric text, so a bad entry ends the handler
            // before anything is changed or saved.
            int amount = int.Parse(stoneInput.text);
            // One amount is added to each of the three stone counters.
            userInfo.hpStone += amount;
            userInfo.dmgStone += amount;
            userInfo.effectStone += amount;
            ctx.SaveAll();
            GameUIController.Instance.RefreshUserInfo();
        });
        combo.onClick.AddListener(() =>
        {
            int amount = int.Parse(comboInput.text);
            achieveInfo.comboTimes += amount;
            ctx.SaveAll();
            GameUIController.Instance.RefreshUserInfo();
        });
        kill.onClick.AddListener(() =>
        {
            int amount = int.Parse(killInput.text);
            achieveInfo.killMonsters += amount;
            ctx.SaveAll();
            GameUIController.Instance.RefreshUserInfo();
        });
        upgrade.onClick.AddListener(() =>
        {
            int amount = int.Parse(upgradeInput.text);
            achieveInfo.upGradeTimes += amount;
            ctx.SaveAll();
            GameUIController.Instance.RefreshUserInfo();
        });
        coin.onClick.AddListener(() => {
            int amount = int.Parse(coinInput.text);
            // Coins added here also count toward the gainGold achievement total.
            achieveInfo.gainGold += amount;
            GameContext.Instance.GetUserProfiles().gold += amount;
            GameContext.Instance.SaveAll();
            GameUIController.Instance.RefreshUserInfo();
        });
        diamond.onClick.AddListener(() => {
            int amount = int.Parse(diamondInput.text);
            GameContext.Instance.GetUserProfiles().diamond += amount;
            GameContext.Instance.SaveAll();
            GameUIController.Instance.RefreshUserInfo();
        });
        unlockN.onClick.AddListener(() => {
            int n = int.Parse(unlockNInput.text);
            achieveInfo.completeLevel = n + achieveInfo.completeLevel;
            achieveInfo.perfectCompleteLevel = n + achieveInfo.perfectCompleteLevel;
            UserProfiles profile = GameContext.Instance.GetUserProfiles();
            // For n = 2, curLevelIndex becomes 3, pointing at the first level left locked.
            profile.curLevelIndex = n + 1;
            string[] arrs = GameContext.Instance.GetLevelResultStringArray();
            bool[] results = new bool[3] { true, true, true };
            // The bound is inclusive, so n + 1 entries (indices 0 to n) get the all-true result.
            for (int i = 0; i <= n; i++)
            {
                arrs[i] = GameContext.Instance.EncodeLevelResult(results);
            }
            // The entry just past the unlocked range is reset to "0". The array must have at least
            // n + 2 entries, or this indexing throws.
            arrs[profile.curLevelIndex] = "0";
            // The entries are joined with no separator to form the stored string.
            profile.encodedLevelResult = string.Join("", arrs);
            GameContext.Instance.SaveAll();
        });
    }
    public void Close()
    {
        Scroll.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
