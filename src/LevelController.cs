/*
 * Sets each level icon's state from the saved current level index and maps a clicked icon back to
 * its array position.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class levelController : MonoBehaviour {


	public SpineLevelIcon[] levelEntrances;

	public int currentLevelIndex;
	// Use this for initialization
	void Start () {
		currentLevelIndex = GameContext.Instance.GetUserProfiles ().curLevelIndex;
		//关卡图标的状态由当前所在的关卡确定
		setUpLevelState(currentLevelIndex);
	}
	//根据当前进行到的关卡,确定当前显示在地图上的icon状态
	private void setUpLevelState(int curLevelIndex){
		for (int i = 0; i < levelEntrances.Length; i++) {
			// 每章一页地图：按图标自己的关卡号比较
			int level = levelEntrances [i].levelID;
			// Compares each icon's own levelID with the field currentLevelIndex: lower is
			// completed, equal is active, higher is locked.
			if (level < currentLevelIndex) {
				levelEntrances [i].setState (SpineLevelIcon.LevelState.completed);
			}
			else if (currentLevelIndex == level) {
				levelEntrances [i].setState (SpineLevelIcon.LevelState.actived);
			} else {
				levelEntrances [i].setState (SpineLevelIcon.LevelState.locked);
			}
		}
	}



	//通过查找关卡icon确定选择的关卡
	public int getSelectedLevel(SpineLevelIcon icon){
		// Returns the position in levelEntrances, not the icon's levelID; an unknown icon logs an
		// error and yields -1.
		for (int i = 0; i < levelEntrances.Length; i++) {
			if (icon == levelEntrances [i]) {
				return i;
			}
		}
		Debug.LogError ("undefined spineLevel Icon");
		return -1;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
