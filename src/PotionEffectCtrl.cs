/*
 * Applies equipped potions before a level starts. It may first offer an ad that grants one random
 * potion. DrinkPotions stores the start callback. When no ad is offered, it drinks the lucky,
 * damage and magic potions in turn, then starts the game. When an ad is offered, the game starts
 * from OnAdCancel, OnAdClosed or OnAdRewarded instead. Each drink shows an icon through
 * comboRewardCtrl, applies the potion's effect and waits DrinkDuration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PotionEffectCtrl : MonoBehaviour
{
    public GameObject LuckPotionIcon;
    public GameObject DamagePotionIcon;
    public GameObject MagicPotionIcon;
    public ComboRewardCtrl comboRewardCtrl;
    CombatItemManager itemManager;

    private float DrinkDuration = 1f;

    /// <summary>
    /// Kept so the ad callbacks, which run later, can start the game.
    /// </summary>
    System.Action startGameFlow;
        

    #region Ad Potion
    public GameObject AdPotionPanel;
    public Button cancelAdBtn;
    public Button confirmAdBtn;
    #endregion

    void Start()
    {
        AdPotionPanel.SetActive(false);
        LuckPotionIcon.SetActive(false);
        DamagePotionIcon.SetActive(false);
        MagicPotionIcon.SetActive(false);
        itemManager = GameObject.Find("GameContext").GetComponent<CombatItemManager>();
    }

    public void DrinkPotions(System.Action startGame)
    {
        startGameFlow = startGame;

        // In the ad path the game does not start here. It waits for the player's choice in the
        // panel.
        if (IsAdPotionAllowedShow())
        {
            ShowPotionAdPanel();
            cancelAdBtn.onClick.AddListener(OnAdCancel);
            confirmAdBtn.onClick.AddListener(OnAdConfirm);
        }
        else
            itemManager.StartCoroutine(Sequence(startGame));
    }

        

    /// <summary>
    /// 依序喝药
    /// </summary>
    IEnumerator Sequence(System.Action startGame)
    {
        // The order is lucky, then damage, then magic. A step waits DrinkDuration only when it
        // drinks, otherwise a single frame.
        yield return itemManager.StartCoroutine(LuckySequence());
        yield return itemManager.StartCoroutine(DamageSequence());
        yield return itemManager.StartCoroutine(MagicSequence());
        startGame();
        // Input is re-enabled here only when the level has no tutorial.
        if(!TutorialManager.Instance.HasTutorialThisLevel)
            TestGameManager.instance.SetInteractable(true);
    }

    IEnumerator LuckySequence()
    {
        if (itemManager.isLuckyPotionEquiped && itemManager.LuckyPotionAmount > 0)
        {
            comboRewardCtrl.SetCrtReward(itemManager.luckyPotionSetting.effect);
            Show(LuckPotionIcon);
            itemManager.UseLuckyPotion(false);
            itemManager.isLuckyPotionEquiped = false;
            yield return new WaitForSeconds(DrinkDuration);
        }
        else
            yield return null;
    }

    /// <summary>
    /// Unlike LuckySequence, this skips the equipped and amount checks and passes true to
    /// UseLuckyPotion. The same pattern holds for the other Quick sequences.
    /// </summary>
    IEnumerator QuickLuckySequence()
    {
        comboRewardCtrl.SetCrtReward(itemManager.luckyPotionSetting.effect);
        Show(LuckPotionIcon);
        itemManager.UseLuckyPotion(true);
        itemManager.isLuckyPotionEquiped = false;
        yield return new WaitForSeconds(DrinkDuration);
    }

    IEnumerator DamageSequence()
    {
        if (itemManager.isDamagePotionEquiped && itemManager.DamagePotionAmount > 0)
        {
            comboRewardCtrl.SetAtkReward(itemManager.damagePotionSetting.effect);
            Show(DamagePotionIcon);
            itemManager.UseDamagePotion(false);
            itemManager.isDamagePotionEquiped = false;
            yield return new WaitForSeconds(DrinkDuration);
        }
        else
            yield return null;
    }

    IEnumerator QuickDamageSequence()
    {
        comboRewardCtrl.SetAtkReward(itemManager.damagePotionSetting.effect);
        Show(DamagePotionIcon);
        itemManager.UseDamagePotion(true);
        itemManager.isDamagePotionEquiped = false;
        yield return new WaitForSeconds(DrinkDuration);
    }

    IEnumerator MagicSequence()
    {
        if (itemManager.isMagicPotionEquiped && itemManager.MagicPotionAmount > 0)
        {
            comboRewardCtrl.SetBallReward(itemManager.magicPotionSetting.effect);
            Show(MagicPotionIcon);
            itemManager.UseMagicPotion(false);
            itemManager.isMagicPotionEquiped = false;
            yield return new WaitForSeconds(DrinkDuration);
        }
        else
            yield return null;
    }

    IEnumerator QuickMagicSequence()
    {
        comboRewardCtrl.SetBallReward(itemManager.magicPotionSetting.effect);
        Show(MagicPotionIcon);
        itemManager.UseMagicPotion(true);
        itemManager.isMagicPotionEquiped = false;
        yield return new WaitForSeconds(DrinkDuration);
    }

    public void Show(GameObject potionType)
    {
        comboRewardCtrl.ShowPotionReward(potionType);
    }

    public void ShowPotionAdPanel()
    {
        AdPotionPanel.SetActive(true);
        if(TestGameManager.instance!=null)
        TestGameManager.instance.SetInteractable(false);
    }

    public void HidePotionAdPanel()
    {
        AdPotionPanel.SetActive(false);
        if (TestGameManager.instance != null)
            TestGameManager.instance.SetInteractable(true);
    }

    public bool IsAdPotionAllowedShow()
    {
        // The ad is offered only when no potion is equipped, curLevelIndex is above 12 and the ad
        // manager reports the potion ad ready.
        if (!itemManager.isMagicPotionEquiped &&
            !itemManager.isDamagePotionEquiped &&
            !itemManager.isLuckyPotionEquiped &&
            GameContext.Instance.GetUserProfiles().curLevelIndex > 12 &&
             GameContext.Instance.admgr.IsPotionAdReady())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts the game without drinking anything.
    /// </summary>
    public void OnAdClosed()
    {
        startGameFlow();
    }

    public void OnAdCancel()
    {
        AudioManager.Instance.Play(GameSFX.ButtonUI);
        HidePotionAdPanel();
        startGameFlow();
    }
    public void OnAdConfirm()
    {
        AudioManager.Instance.Play(GameSFX.ButtonUI);
        HidePotionAdPanel();
        // The game starts later from OnAdClosed or OnAdRewarded, not here.
        GameContext.Instance.admgr.PlayPotionAd();
    }

    public void OnAdRewarded()
    {
        System.Func<IEnumerator>[] actions = {   QuickMagicSequence,
                                    QuickDamageSequence,
                                    QuickLuckySequence,
                                    };

        // Random.Range with int bounds excludes the upper bound, so index 0, 1 or 2 is picked.
        System.Func<IEnumerator> quickPotionSeq = actions[Random.Range(0, actions.Length)];
        StartCoroutine(DrinkThenStartGame(quickPotionSeq));
    }

    /// <summary>
    /// Waits for the single potion to finish before starting the game.
    /// </summary>
    IEnumerator DrinkThenStartGame(System.Func<IEnumerator> potionSequence)
    {
        yield return StartCoroutine(potionSequence());
        startGameFlow();
    }
}
