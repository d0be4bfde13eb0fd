using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour; both callbacks are empty.
/// </summary>
public class SelectSceneModel : MonoBehaviour
{
    // Use this for initialization
    void Start() { }
    
    // Update is called once per frame
    void Update() {}
}
