/*
 * Maps a stone index to one of three sprites: 0 to stone1, 1 to stone2, 2 to stone3, and any other
 * index to null.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class StoneCtr : MonoBehaviour
{
    public Sprite stone1;
    public Sprite stone2;
    public Sprite stone3;

    public Sprite ChooseSprite(int index)
    {
        switch (index)
        {
            case 0:
                return stone1;
            case 1:
                return stone2;
            case 2:
                return stone3;
            default:
                return null;
        }
    }


}
