/*
 * Attribute that stores the name of a boolean member, exactly as passed in.
 */
using UnityEngine;

public class HideWhenFalseAttribute : PropertyAttribute
{
    public readonly string hideBoolean;

    public HideWhenFalseAttribute(string booleanName)
    {
        hideBoolean = booleanName;
    }
}
