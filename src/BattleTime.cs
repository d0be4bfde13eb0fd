/*
 * At Start, sets StageState.stageName when the current level is the one right after a magic-skill
 * or spell unlock level.
 */
using UnityEngine;

public class BattleTime : MonoBehaviour
{
    // Use this for initialization
	void Start ()
	{
	    if (GameContext.Instance.GetUserProfiles().curGameLevelIndex ==
	        GameContext.Instance.UnlockMagicSkillLevel + 1)
	    {
	        StageState.stageName = StageState.StageName.BattleTimeLevel4;
	    }
	    // This check runs second, so if both unlock levels match, BattleTimeLevel11 wins.
	    if (GameContext.Instance.GetUserProfiles().curGameLevelIndex ==
	        GameContext.Instance.UnlockSpellLevel + 1)
	    {
	        StageState.stageName = StageState.StageName.BattleTimeLevel11;
	    }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
