/*
 * Creatable asset that holds sprites and data for each level button: a passed flag and a score
 * from -1 to 3, with -1 as the default.
 */
using UnityEngine;

[CreateAssetMenu(fileName
= "Data", menuName = "Inventory/List", order = 1)]
public class GameDataInventory : ScriptableObject
{
    public Sprite[] sprites;
    public LevelButton[] levelButtons;

    [System.Serializable]
    public class LevelButton
    {
        public bool isPass;

        [Range(-1, 3)]
        public int score = -1;
    }
}
