using UnityEngine;

public class EnterGameTipsCtr : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        //Tip文本随机显示
        int num = Random.Range(0, 8);
        transform.GetChild(num).gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
