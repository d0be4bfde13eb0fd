/*
 * Fills a UI Text from the language entry named by languagePackageMemberName. It turns literal
 * backslash-n pairs into line breaks, can format in values from textFormatter, and applies the
 * entry's font and size. Start fetches the entry once and both events redraw from that cached
 * entry; Init fetches it again, which picks up a language change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class StaticTextLanguageSelector : MonoBehaviour
{
    private Text text;
    public string languagePackageMemberName;

    [HideInInspector] public UnityEvent textInit = new();
    [HideInInspector] public UnityEvent buyHpDeduct = new();


    public bool hasFormatter;

    [HideWhenFalse("hasFormatter")] public ITextFormatter textFormatter;
    
    private SelectSkillPanel skillPanel;
    private BuyHpPanelCtr buyHpCtr;

    private TextConfig textConfig;
    private LanguageItemData languageItemConfig;

    private void Awake()
    {
        text = GetComponent<Text>();

        try
        {
            // The as cast yields null when the formatter is another type, and the call through
            // null then throws and is swallowed. Only a SelectSkillPanel or a BuyHpPanelCtr gets
            // this selector registered.
            skillPanel = textFormatter as SelectSkillPanel;
            skillPanel!.SetLanguageSelector(this);
        }
        catch (Exception)
        {
            // ignored
        }
        
        try
        {
            buyHpCtr = textFormatter as BuyHpPanelCtr;
            buyHpCtr!.SetLanguageSelector(this);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    private void Start()
    {
        languageItemConfig = StaticTextLanguagePackageManager.Instance.GetLanguageItemData(languagePackageMemberName);
        InitTextNew(text, languageItemConfig);


        textInit.AddListener(() =>
        {
            InitTextNew(text, languageItemConfig);
        });

        buyHpDeduct.AddListener(() =>
        {
            InitTextNew(text, languageItemConfig);
        });
    }

    public void Init()
    {
        languageItemConfig = StaticTextLanguagePackageManager.Instance.GetLanguageItemData(languagePackageMemberName);
        InitTextNew(text, languageItemConfig);
    }

    private void InitTextNew(Text label, LanguageItemData entry)
    {
        string content = entry.Content.Replace("\\n", "\n");
        label.text = content;

        if (hasFormatter)
        {
            // Each placeholder such as {0} in the content needs a matching value from
            // GetParameterAtStart, or string.Format throws a FormatException.
            label.text = string.Format(content, textFormatter.GetParameterAtStart());
        }

        label.font = StaticTextLanguagePackageManager.Instance.GetFont(entry.Font);
        label.fontSize = entry.Fontsize;
    }
}
