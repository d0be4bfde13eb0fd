/*
 * Scrolls a level map so that the button for the chapter's current level is centered. Start and
 * OnEnable both get the ScrollRect, collect the LevelBtnCtr buttons once, read the saved level for
 * GameInfo.ChapterID from PlayerPrefs and center on it. OnEnable also marks the stage as level
 * selection, and OnDisable clears that mark.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening; 
public class LevelMapScroll_mc : MonoBehaviour {

	public RectTransform Map;   // 地图
	public RectTransform ButtonsParent;  // button正上方的父对象
	private ScrollRect scrollRect;
	private LevelBtnCtr[] ButtonsList;  
	[Header ("正在玩的关卡")]
	public int PlayingLevel;
	public GameDataInventory dataInventory;
	private int playingLevel;
	void Start () {
		scrollRect = GetComponent<ScrollRect>();
		// ButtonsList is collected once; the null check lets Start skip the search after OnEnable,
		// which runs first.
		if(ButtonsList == null)ButtonsList = ButtonsParent.GetComponentsInChildren<LevelBtnCtr>();

		Debug.LogFormat ("<color=green>定位到当前的章节=={0}</color>",GameInfo.ChapterID);
		// 默认定位到当前进度
		CenteringCurrentLevel (GetCurrentLevel(PlayerPrefs.GetInt("CurrentPlayingChapter"+GameInfo.ChapterID)));
	}

	void Update () {
	}

	// 通过序号定位具体某关 
	// 如果区域内按钮数量太多触碰到边界,可以使用RectTransform.anchoredPosition 

	// 居中当前关卡
	void CenteringCurrentLevel (int currentLevel) {
		// 每期渲染不同，用关卡数求模 
		int levelIndex = currentLevel % 25;
		// Maps a level to one of 25 buttons per map: 30 gives 5, 25 or 50 give 24, and 0 stays 0.
		if (levelIndex == 0 && currentLevel > 0) levelIndex = 24; // 当前是第25关，查找的索引应该时24   

		// 思路：
		// 获取 scrollRect 转换到最上层局部坐标的 Y 值
		//   然后获取 想要居中的按钮 转换到最上层局部坐标的 Y 值
		//   最后两者的 Y 值 相减 得到的坐标就是最上层局部坐标的如此值
		Vector2 offsetPosition = (Vector2)scrollRect.transform.InverseTransformPoint (Map.position)
			- (Vector2)scrollRect.transform.InverseTransformPoint (ButtonsList [levelIndex].gameObject.transform.position);   // localPosition "localpoint"改编而成

		// 应用到Map中
		Map.anchoredPosition = new Vector2 (0, offsetPosition.y);


	}

	int GetCurrentLevel (int index)
	{
		return index;    // 即 PlayingLevel;
	}

	void OnEnable () {
		StageState.stageName = StageState.StageName.ChooseLevel;

		scrollRect = GetComponent<ScrollRect>();
		if(ButtonsList == null)ButtonsList = ButtonsParent.GetComponentsInChildren<LevelBtnCtr>();
		// 默认定位到当前进度
		CenteringCurrentLevel (GetCurrentLevel(PlayerPrefs.GetInt("CurrentPlayingChapter"+GameInfo.ChapterID)));
	}

	void OnDisable(){
		StageState.stageName = StageState.StageName.NULL;  // 自己修改添加的，在回到章节、进度地图中stageName发生冲突
	}
}
