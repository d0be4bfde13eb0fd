/*
 * Fades the in-game UI in at the start of a level and holds back player input until it is shown.
 * Start collects child Images (minus those marked IgnoreThisImage), Texts and Outlines, saves
 * their colours and makes them transparent, hides the skill buttons and turns on a full-screen
 * blocker. After 3.5 seconds ShowUI tweens each saved colour back over intervalT, then drinks
 * potions, and their callback StartInteract removes the blocker and sets the game state to Gaming.
 * On the level right after the magic-skill or spell unlock level, while the tutorial is
 * unfinished, objects marked DontClearColor and the skill buttons stay visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameTimeAllUICtr : MonoBehaviour
{
    Image[] images;
    Color[] imagesColor;
    Text[] texts;
    Color[] textsColor;
    Outline[] outlines;
    Color[] outLinesColor;

    public GameObject GZButton;
    public GameObject SpellButton;
    public GameObject FullScreenBlockUI;

    private float intervalT = .3f;

    bool Is4or11level
    {
        get
        {
            bool temp = false;
            // True on the level one past either unlock level; for example, with
            // UnlockMagicSkillLevel 3, a curGameLevelIndex of 4 qualifies.
            if (GameContext.Instance.GetUserProfiles().curGameLevelIndex == GameContext.Instance.UnlockMagicSkillLevel + 1 ||
            GameContext.Instance.GetUserProfiles().curGameLevelIndex == GameContext.Instance.UnlockSpellLevel + 1)
            {
                temp = true;
            }
            return temp;
        }
    }

    /// <summary>
    /// 是否完成了新手教学
    /// </summary>
    bool TutorialEnd
    {
        get
        {
            // A missing Tutorial key reads as 0, so a fresh profile counts as unfinished until the
            // value 100 is stored.
            return PlayerPrefs.GetInt("Tutorial") == 100;
        }
    }

    void Start()
    {
        //获取子物体上的各种组件
        images = GetImagesFromChildrenExceptSpecified();
        texts = GetComponentsInChildren<Text>();
        outlines = GetComponentsInChildren<Outline>();

        //初始化
        imagesColor = new Color[images.Length];
        textsColor = new Color[texts.Length];
        outLinesColor = new Color[outlines.Length];

        //外面加一层Canvas负责阻挡鼠标射线
        FullScreenBlockUI.SetActive(true);

        // HideUI must follow the sizing of the colour arrays above, because it saves each original
        // colour into them before clearing it and ShowUI restores those saved values.
        HideUI(); //隐藏
        HideSkillButtons(); //隐藏

        Invoke("ShowUI", 3.5f); //延迟3.5秒显示UI
        Invoke("ShowSkillButtons", 3.5f); //延迟3.5秒显示技能按钮
    }

    /// <summary>
    /// 获取子物体上图片组件，排除掉指定的IgnoreThisImage
    /// </summary>
    /// <returns></returns>
    Image[] GetImagesFromChildrenExceptSpecified()
    {
        Image[] allImages = GetComponentsInChildren<Image>();
        System.Collections.Generic.List<Image> imageList = new System.Collections.Generic.List<Image>();
        for (int i = 0; i < allImages.Length; i++)
        {
            if (allImages[i].GetComponent<IgnoreThisImage>())
            {
                continue;
            }
            else
            {
                imageList.Add(allImages[i]);
            }
        }
        return imageList.ToArray();
    }

    void HideUI()
    {
        for (int i = 0; i < images.Length; i++)
        {
            // The colour is saved before the skip check so every index in imagesColor matches
            // images, including skipped ones.
            imagesColor[i] = images[i].color;
            //新手教学相关
            if (images[i].GetComponent<DontClearColor>() != null && Is4or11level && !TutorialEnd)
            {
                continue;
            }

            images[i].color = Color.clear;
        }

        for (int i = 0; i < texts.Length; i++)
        {
            textsColor[i] = texts[i].color;
            if (texts[i].GetComponent<DontClearColor>() != null && Is4or11level && !TutorialEnd)
            {
                continue;
            }
            texts[i].color = Color.clear;
        }

        for (int i = 0; i < outlines.Length; i++)
        {
            outLinesColor[i] = outlines[i].effectColor;
            // Outlines have no DontClearColor exception and are cleared in every case.
            outlines[i].effectColor = Color.clear;
        }
    }

    void ShowUI()
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].DOColor(imagesColor[i], intervalT);
        }
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].DOColor(textsColor[i], intervalT);
        }
        for (int i = 0; i < outlines.Length; i++)
        {
            outlines[i].DOColor(outLinesColor[i], intervalT);
        }
        //延迟一小段时间开始游戏
		int temp=0;
		// A throwaway tween from 0 to 1 works as a timer of intervalT seconds, so potions and
		// interaction start only once the fade-in has finished.
		DOTween.To (()=>temp,x=>temp=x,1,intervalT).OnComplete (()=> {

			BattleUpgrade.Instance.potionEffectCtrl.DrinkPotions(StartInteract);
		
		
		});   //避免显示瞬间就发生互动
    }
    /// <summary>
    /// 开始与玩家互动
    /// </summary>
    void StartInteract()
    {
        FullScreenBlockUI.SetActive(false);
        //开始游戏互动
        SolbeLor.Singleton<GameStateViewer>.Instance.gameState = GameState.Gaming;
    }

    void HideSkillButtons()
    {
        // On the tutorial levels the buttons are left active; ShowSkillButtons later activates
        // them in every case.
        if (Is4or11level && !TutorialEnd)
        {
            return;
        }
        GameUITool.SetActive(false, GZButton, SpellButton);
    }
    void ShowSkillButtons()
    {
        GameUITool.SetActive(true, GZButton, SpellButton);
    }
}
