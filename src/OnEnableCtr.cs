/*
 * Mirrors this component's enabled state onto m_gameObject: enabling shows it and disabling hides
 * it, through virtual hooks that subclasses can override.
 */
using UnityEngine;
using DG.Tweening;

public class OnEnableCtr : MonoBehaviour
{
    [SerializeField]
    private GameObject m_gameObject;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        _OnEnable();
    }

    void OnDisable()
    {
        _OnDisable();
    }

    public virtual void _OnEnable()
    {
        m_gameObject.SetActive(true);
    }

    public virtual void _OnDisable()
    {
        m_gameObject.SetActive(false);
    }
}
