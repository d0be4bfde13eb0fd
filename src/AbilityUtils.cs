/*
 * Static probability helper for ScriptableObject code.
 */
using System;
using UnityEngine;

public class AbilityUtils
{
	public AbilityUtils () {

	}

	// 用于scriptableobject类的辅助函数

    public static bool probabilityTest(float proba)
    {
        // Values above 1 log an error and pass. Because the comparison is strict, a proba of 0 or
        // below never passes.
        if (proba > 1f)
        {
            Debug.LogError("Cann't use a number larger than 1 to test probability");
            return true;
        }

        // generate a number from 0 to 1
        if (UnityEngine.Random.Range(0f, 1f) < proba)
        {
            return true;
        }
        return false;
    }


}
