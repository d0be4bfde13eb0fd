/*
 * Keeps one notification-dot instance per prefab name. Callers reach it through Instance, which
 * instantiates the manager prefab from Resources on first use. AddRedPointInList spawns a dot from
 * "RedPoint/<name>" under a given parent and records it; RemoveRedPointFromList destroys and
 * forgets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedPointPoolManager : MonoBehaviour
{
    private static RedPointPoolManager _instance;
    private Dictionary<string, RedPointCtr> redPointCtrs;

    public static RedPointPoolManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // For an active prefab, Instantiate runs the new object's Awake, which sets
                // _instance and creates the dictionary. The null check below covers the case where
                // Awake did not create it.
                _instance = (Instantiate(Resources.Load("RedPoint/RedPointPoolManager")) as GameObject).GetComponent<RedPointPoolManager>();
                if (_instance.redPointCtrs == null)
                {
                    _instance.redPointCtrs = new Dictionary<string, RedPointCtr>();

                }
                return _instance;
            }
            else
            {
                return _instance;
            }
        }
    }

    public Dictionary<string, RedPointCtr> RedPointPool
    {
        get
        {
            return redPointCtrs;
        }
    }

    public void Awake()
    {
        _instance = this;
        if (redPointCtrs == null)
        {
            redPointCtrs = new Dictionary<string, RedPointCtr>();
        }

    }


    public void AddRedPointInList(string name, Transform parent)
    {

        // Names are the dictionary keys, so a second request for the same name only logs and keeps
        // the existing dot, even when it comes with a different parent.
        if (redPointCtrs.ContainsKey(name))
        {
            Debug.Log("场景中已存在这个红点");
        }
        else
        {
            GameObject go = Instantiate(Resources.Load("RedPoint/" + name), parent) as GameObject;
            redPointCtrs.Add(name, go.GetComponent<RedPointCtr>());
        }
    }


    public void RemoveRedPointFromList(string name)
    {
        if (redPointCtrs.ContainsKey(name))
        {
            // The dot is destroyed first and then its key is dropped, so the same name can be
            // added again later.
            redPointCtrs[name].Destroy();
            redPointCtrs.Remove(name);
        }
        else
        {
            Debug.Log("场景中没有这个红点");

        }
    }
}
