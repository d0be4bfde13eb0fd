/*
 * Tags a notification dot with the screen category it belongs to, and lets the pool remove it by
 * destroying its own GameObject.
 */
using UnityEngine;

public class RedPointCtr : MonoBehaviour
{
    public RedPointType m_RedPointType;

    public enum RedPointType
    {
        Character,
        Skill,
        Achievement,
    };
    public void Destroy()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
