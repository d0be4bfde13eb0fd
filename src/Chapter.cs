/*
 * Serializable inspector references for the chapter screen: ten entry buttons with their matching
 * star texts, a back button and the panel objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 章节面板：十个章节入口与各章星数
/// </summary>
[Serializable]
public class Chapter
{
    /// <summary>
    /// Declared in order: the field without a suffix first, then suffixes 2 to 10; the texts follow
    /// the same pattern.
    /// </summary>
    public Button ChapterEnterMapBtn;
    public Button ChapterEnterMapBtn2;
    public Button ChapterEnterMapBtn3;
    public Button ChapterEnterMapBtn4;
    public Button ChapterEnterMapBtn5;
    public Button ChapterEnterMapBtn6;
    public Button ChapterEnterMapBtn7;
    public Button ChapterEnterMapBtn8;
    public Button ChapterEnterMapBtn9;
    public Button ChapterEnterMapBtn10;
    public Text ChapterText;
    public Text ChapterText2;
    public Text ChapterText3;
    public Text ChapterText4;
    public Text ChapterText5;
    public Text ChapterText6;
    public Text ChapterText7;
    public Text ChapterText8;
    public Text ChapterText9;
    public Text ChapterText10;
    public Button backToMainUI_btn;
    public GameObject ChapterPanel;
    public GameObject ChapterOverview;
    public GameObject ChooseLevelMap;
}
