/*
 * Shows a chapter's map or keeps its lock cover at scene start. A map whose MapID is at or below
 * the player's current chapter is revealed once and saved as "Unlock" under the key "MapID"+MapID.
 * A saved "Unlock" always reveals the map afterwards.
 */
using UnityEngine;

public class LockedMap : MonoBehaviour
{
    public GameObject map;
    public int MapID;
    void Start()
    {
        // Example: current chapter 2 and MapID 2 with no saved key reveals the map, hides this
        // lock and saves the flag; MapID 3 hides the map.
        if ((MapID <= GameContext.Instance.GetChapter(GameContext.Instance.GetUserProfiles().curLevelIndex) && PlayerPrefs.GetString("MapID"+MapID)!="Unlock"))
        {
            map.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
            PlayerPrefs.SetString("MapID" + MapID, "Unlock");
        }
        else if(MapID>GameContext.Instance.GetChapter(GameContext.Instance.GetUserProfiles().curLevelIndex))
        {
            map.gameObject.SetActive(false);
        }

        // Runs after the checks above, so a saved unlock wins even if the chapter reads lower now.
        if (PlayerPrefs.GetString("MapID" + MapID) == "Unlock")
        {
            this.gameObject.SetActive(false);
            map.gameObject.SetActive(true);
        }
    }

    
    void Update()
    {
        
    }
}
