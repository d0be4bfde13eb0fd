/*
 * Tags a GameObject with an IDName so GameUITool.Find can locate it.
 */
using UnityEngine;

public class GameObjectIdentifier:MonoBehaviour{
    public enum IDName
    {
        characterBottom,
        achievment,
    }

    public IDName m_name;


}
