/*
 * Each Switch call alternates all listed objects between inactive and active, starting with
 * inactive.
 */
using UnityEngine;

public class ShortMethond : MonoBehaviour
{
    public GameObject[] gameObjects;
    int t=1;
    // Update is called once per frame
    void Update()
    {
        
    }

    [ContextMenu("Switch to new character")]
    public void Switch()
    {
        // t starts at 1, so the first call yields -1.
        t*=-1;
        for(int i=0;i<gameObjects.Length;i++){
            gameObjects[i].SetActive( t==1);
        }
    }
}
