/*
 * Base for components that redraw themselves when SwitchLanguageTo receives a new language.
 */
using UnityEngine;

/// <summary>
/// 随语言切换显示的组件
/// </summary>
public abstract class ILanguageSwitch : MonoBehaviour
{
    public abstract void SwitchLanguageTo(Language language);
}
