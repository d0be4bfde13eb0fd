/*
 * Holds the UI references for a mob detail view (name, description, an icon with border and
 * decoration, and threat and strength bars with texts) and hidden fields for the mob's values.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobDetailPanel : MonoBehaviour {

	public Text mobName;
	public Text mobDesc;
	public Image mobIcon;
	public Image mobIconBorder;
	public Image mobIconDecoration;

	public Image threatBar;
	public Text trheatText;
	public Image strengthBar;
	public Text strenghtText;

	[HideInInspector]
	public string mobNameString;
	[HideInInspector]
	public int mobClass;
	[HideInInspector]
	public int mobProfession;//类型(奇门中的，目前由Databrain的假数据提供)

	[HideInInspector]
	public int threat;
	[HideInInspector]
	public int strength;
	// Use this for initialization
	void Start () {
		
	}


	public void InitMobInfo () {
	}
}
