/*
 * Adds nothing to UIPanelAnimationCtr; it gives the base panel animation a separately named
 * component.
 */
using UnityEngine;
using DG.Tweening;

public class PopOutWindowAnima : UIPanelAnimationCtr
{
    
}
