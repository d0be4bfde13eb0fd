using UnityEngine;

/// <summary>
/// 成就条目内容的预制体
/// </summary>
public class SpriteSources : ScriptableObject
{
    public GameObject[] contentSpritesPrefabs;
}
