using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Placeholder component with no behaviour of its own.
/// </summary>
public class CharacterStage : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }
}
