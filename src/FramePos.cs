using UnityEngine;

/// <summary>
/// Only holds a reference to a shine object for other code to use.
/// </summary>
public class FramePos : MonoBehaviour
{
    public GameObject shining;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
