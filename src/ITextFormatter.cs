/*
 * Abstract MonoBehaviour base whose start parameter is null unless a subclass overrides it.
 */
using UnityEngine;

public abstract class ITextFormatter : MonoBehaviour
{
    public virtual object GetParameterAtStart()
    {
        return null;
    }
}
