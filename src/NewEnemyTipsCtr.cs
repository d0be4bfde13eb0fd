/*
 * Shows an introduction window for a newly met enemy type. OpenNewEnemyWindow starts a coroutine
 * that waits, frame by frame, until the game is in play, the level has no tutorial and the level
 * index is not 0. It then shows the window, registers an escape-key close and fills the texts by
 * reflection from the language package for the current language ID. After 0.3 s the window moves
 * to the top and pauses time; closing it restores the time scale and counts a showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 控制敌人介绍界面
/// <para>具体的逻辑在Start里面单独实现。Start是一个简单的function，呼出窗口、隐藏窗口，添加事件。</para>
/// </summary>
public class NewEnemyTipsCtr : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by enemy ID for the window icon, so it needs an entry for every ID that is
    /// opened.
    /// </summary>
    public Sprite[] sprites;

    //怪兽的名字、信息、攻击力、hp等信息
    public TextRef EnemyText;

    //怪兽的icon
    public Image EnemyNickIcon;
    public NewEnemeyEnLanPackage m_newEnemeyEnLanPackage;
    public NewEnemyZhLanPackage m_newEnemeyZhLanPackage;
    public NewEnemyZhFanLanPackage m_newEnemyZhFanLanPackage;
    public NewEnemyFaLanPackage newEnemyFaLanPackage;
    public NewEnemyDeLanPackage newEnemyDeLanPackage;
    public NewEnemyXiBanYaLanPackage newEnemyXiBanYaLanPackage;
    public NewEnemyPuTaoYaLanPackage newEnemyPuTaoYaLanPackage;
    public NewEnemyTuerQiLanPackage newEnemyTuerQiLanPackage;
    public NewEnemyRussianLanPackage newEnemyRussianLanPackage;

    private Button confirmBtn;
    public GameObject newEnemyTipsGameObject;
    private Image newEnemyTipsIcon;
    /// <summary>
    /// Set in Awake to the latest instance, so other code can reach it from Start onward.
    /// </summary>
    public static NewEnemyTipsCtr Instance;

    /// <summary>
    /// 弹出的次数
    /// </summary>
    private int times = 0;

    private void Awake()
    {
        Instance = this;
        // Expects a child "GameObject" with a child "Confirm" holding a Button; Awake throws if
        // either is missing.
        confirmBtn = transform.Find("GameObject").gameObject.transform.Find("Confirm")
            .GetComponent<Button>();
    }

    // Start is called before the first frame update
    void Start()
    {
        newEnemyTipsGameObject.SetActive(false);
        // Expects the tips object's first child to carry an Image.
        newEnemyTipsIcon = newEnemyTipsGameObject.transform.GetChild(0).GetComponent<Image>();
        confirmBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            CloseNewEnemyWindow();
            // The confirm button also pops the escape-key stack, unlike the escape action added
            // when the window opens.
            SolbeLor.Singleton<EscapeKeyCtr>.Instance.PopOut();
        });
        CloseNewEnemyWindow();
    }

    private void Update()
    {
    }

    /// <summary>
    /// 随便打开一个
    /// </summary>
    private void Open()
    {
        // Cycles through sprite indices, e.g. with 5 sprites and times at 7 it opens enemy 2.
        OpenNewEnemyWindow(times % sprites.Length);
    }

    /// <summary>
    /// 打开敌人介绍界面
    /// </summary>
    /// <param name="enemyID">怪兽种类</param>
    public void OpenNewEnemyWindow(int enemyID)
    {
        StartCoroutine(NewEnemyDescIsReady(enemyID));
    }

    private System.Collections.IEnumerator NewEnemyDescIsReady(int id)
    {
        // If any condition fails, the coroutine yields one frame and starts a fresh copy of
        // itself, so the check repeats every frame until it passes.
        if (SolbeLor.Singleton<GameStateViewer>.Instance.gameState == GameState.Gaming
            && !TutorialManager.Instance.HasTutorialThisLevel
            && GameContext.Instance.GetUserProfiles().curGameLevelIndex != 0)
        {
            OpenNewEnemyDesc(id);
            StopCoroutine(NewEnemyDescIsReady(id));
        }
        else
        {
            yield return null;
            StartCoroutine(NewEnemyDescIsReady(id));
        }
    }

    private void OpenNewEnemyDesc(int enemyID)
    {
        // The pause is delayed 0.3 s and cancelled by CloseNewEnemyWindow, so a quick close never
        // freezes time.
        Invoke(nameof(SetTipsAsLastSibling), 0.3f);
        transform.Find("Panel").gameObject.SetActive(true);
        transform.Find("GameObject").gameObject.SetActive(true);

        SolbeLor.Singleton<EscapeKeyCtr>.Instance.AddDirections(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            CloseNewEnemyWindow();
        });
        SetNewEnemyInfo(enemyID);
        // The small tips object is hidden whenever the full window opens.
        newEnemyTipsGameObject.SetActive(false);
    }

    /// <summary>
    /// 将这个窗口设置到独占鳌头
    /// </summary>
    private void SetTipsAsLastSibling()
    {
        transform.SetAsLastSibling();
        // Freezes gameplay while the window is up; CloseNewEnemyWindow sets the scale back to 1.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void CloseNewEnemyWindow()
    {
        transform.Find("GameObject").gameObject.SetActive(false);
        transform.Find("Panel").gameObject.SetActive(false);
        
        // A close within 0.3 s of opening drops the pending pause.
        CancelInvoke(nameof(SetTipsAsLastSibling));
        // Resets the scale to 1 on every close, even if the pause never fired.
        Time.timeScale = 1f;
        times++;
    }

    private void SetNewEnemyInfo(int enemyID)
    {
        //遍历语言包，获取国家对应的内容
        var targetLanPackage = GetLanPackage();
        // Every language package type is read the same way through reflection: a public
        // "dataArray" field whose entries expose Index, Item, Desc and the other named members.
        var dataArray = (Array) targetLanPackage.GetType().GetField("dataArray").GetValue(targetLanPackage);
        int i = 0;
        object enemyInfo;
        Type entryType;
        int index;
        // Linear scan for the entry whose Index equals enemyID; with no match, i runs past the end
        // and Array.GetValue throws.
        while (true)
        {
            enemyInfo = dataArray.GetValue(i);
            entryType = enemyInfo.GetType();
            //词条ID
            index = (int) entryType.GetProperty("Index").GetValue(enemyInfo);
            //找到对应的ID就break
            if (index == enemyID) break;
            i++;
        }

        //赋词条

        EnemyText.enemyName.text = entryType.GetProperty("Item").GetValue(enemyInfo).ToString();
        // Turns the two characters backslash and n in the stored text into real line breaks.
        EnemyText.enemyDesc.text = entryType.GetProperty("Desc").GetValue(enemyInfo).ToString().Replace("\\n","\n");
        EnemyText.enemyAttlevel.text = entryType.GetProperty("Attlevel").GetValue(enemyInfo).ToString();
        EnemyText.enemyHplevel.text = entryType.GetProperty("Hplevel").GetValue(enemyInfo).ToString();

        //赋字体
        var FontMethod = entryType.GetMethod("GetFont");
        //赋字体大小
        var FontSizeMethod = entryType.GetMethod("GetFontSize");
        //找到字体信息
        object[] nameFontArgs = {entryType.GetProperty("Namefontinfo").GetValue(enemyInfo).ToString()};
        //找到字体信息
        object[] descFontArgs = {entryType.GetProperty("Descfontinfo").GetValue(enemyInfo).ToString()};
        //找到字体信息
        object[] attAndHpFontArgs = {entryType.GetProperty("Attandhpfontinfo").GetValue(enemyInfo).ToString()};
        // Each font-info string is passed to the entry's GetFont and GetFontSize; the sizes are
        // unboxed to int below, so GetFontSize must return an int.
        object nameFont = FontMethod.Invoke(enemyInfo, nameFontArgs);
        object descFont = FontMethod.Invoke(enemyInfo, descFontArgs);
        object attAndHpFont = FontMethod.Invoke(enemyInfo, attAndHpFontArgs);
        //找到字体大小信息
        object nameFontSize = FontSizeMethod.Invoke(enemyInfo, nameFontArgs);
        object descFontSize = FontSizeMethod.Invoke(enemyInfo, descFontArgs);
        object attAndHpFontSize = FontSizeMethod.Invoke(enemyInfo, attAndHpFontArgs);
        EnemyText.enemyName.font = StaticTextLanguagePackageManager.Instance.GetFont(nameFont.ToString());
        EnemyText.enemyName.fontSize = (int) nameFontSize;
        EnemyText.enemyDesc.font = StaticTextLanguagePackageManager.Instance.GetFont(descFont.ToString());
        EnemyText.enemyDesc.fontSize = (int) descFontSize;
        EnemyText.enemyAttlevel.font = StaticTextLanguagePackageManager.Instance.GetFont(attAndHpFont.ToString());
        EnemyText.enemyAttlevel.fontSize = (int) attAndHpFontSize;
        // Attack and HP labels share one font and size, both taken from Attandhpfontinfo.
        EnemyText.enemyHplevel.font = StaticTextLanguagePackageManager.Instance.GetFont(attAndHpFont.ToString());
        EnemyText.enemyHplevel.fontSize = (int) attAndHpFontSize;

        //曝光怪兽图片
        EnemyNickIcon.sprite = sprites[enemyID];
        // Resizes the icon to the sprite's own pixel size, since sprites for different enemies can
        // differ in size.
        EnemyNickIcon.SetNativeSize();
    }
    
    /// <summary>
    /// 根据当前语言ID获取对应的语言包
    /// </summary>
    private UnityEngine.Object GetLanPackage()
    {
        // IDs 0 to 8 map to the nine packages in field order; any other ID returns null, and
        // SetNewEnemyInfo then fails on GetType.
        switch (LanguageIDRecord.LanguageID)
        {
            case 0:
                return m_newEnemeyEnLanPackage;
            case 1:
                return m_newEnemeyZhLanPackage;
            case 2:
                return m_newEnemyZhFanLanPackage;
            case 3:
                return newEnemyFaLanPackage;
            case 4:
                return newEnemyDeLanPackage;
            case 5:
                return newEnemyXiBanYaLanPackage;
            case 6:
                return newEnemyPuTaoYaLanPackage;
            case 7:
                return newEnemyTuerQiLanPackage;
            case 8:
                return newEnemyRussianLanPackage;
        }

        return null;
    }

    /// <summary>
    /// 该属性用于引用UI文本
    /// </summary>
    [Serializable]
    public struct TextRef
    {
        /// <summary>
        /// Inspector-wired labels for the enemy's name, description, attack level and HP level.
        /// </summary>
        public Text enemyName;
        public Text enemyDesc;
        public Text enemyAttlevel;
        public Text enemyHplevel;
    }
}
