/*
 * A clickable level icon: Start finds the skill selection panel under the scene's Canvas, and
 * OnClick highlights the icon, records its levelID as the game level to play, and opens that panel
 * initialized for the level.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class LevelIcon : MonoBehaviour {



	public int levelID;




	public GameObject skillSelectPanel;

	public Text levelNumber;
	public Image bossNumber;
	public Image levelSeal;
	public  Image paper;
	public Image paperOutline;

	public Sprite normal;
	public  Sprite normalFinished;
	public Sprite  boss;
	public  Sprite bossFinished;

	public Sprite bossDeco1;
	public Sprite bossDeco2;

	public Sprite paperFold;
	public Sprite paperUnFold;
	public Sprite paperHighlight;
	// Use this for initialization
	void Start () {
		// Overwrites any Inspector assignment; a missing Canvas or panel child throws here.
		skillSelectPanel = GameObject.Find ("Canvas").transform.Find ("selectSkillPanel").gameObject;
		int curLevel = GameContext.Instance.GetUserProfiles ().curLevelIndex;
		SetState (curLevel);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetState(int curLevel){
		if (curLevel < levelID) {
			
		} else if(curLevel > levelID){
		
		
		}

	}

	public void OnClick(){
		Highlight ();
		GameContext.Instance.GetUserProfiles ().curGameLevelIndex = levelID;
		skillSelectPanel.SetActive (true);
		skillSelectPanel.GetComponent<SelectSkillPanel> ().InitPanel (levelID);
	}


	private void Fold(){
	}

}
