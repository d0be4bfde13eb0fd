/*
 * Drives a looping spell hint on UI rects. The thumb starts on spellPos, shrinks, lights a circle,
 * slides to enemyPos and hides the circle again. Callers set the enemy spot with SetEnemyPos
 * before PlayAnimation, because that call reads the spot once while it builds the sequence.
 */
using DG.Tweening;
using UnityEngine;

public class SpellAnimation : MonoBehaviour
{
    public GameObject parent;
    public RectTransform thumb;
    public RectTransform lightCircle;
    public RectTransform spellPos;
    public RectTransform enemyPos;
    public float step2Time;

    private float step1Time = 0.3f;
    private float stayInterval = 0.3f;

    public Transform EnemyPosParent => enemyPos.parent;

    private void Start()
    {
        thumb.localPosition = spellPos.localPosition;
    }

    public void SetActive(bool isActive)
    {
        parent.SetActive(isActive);
        // This runs after the toggle in either direction, so the light circle stays hidden until
        // the sequence shows it.
        InitGameObjects();
    }

    private void InitGameObjects()
    {
        GameUITool.SetActive(false, lightCircle.gameObject);
    }

    public SpellAnimation SetEnemyPos(Vector2 localPos)
    {
        enemyPos.localPosition = localPos;
        return this;
    }
    
    public void PlayAnimation()
    {
        var s = DOTween.Sequence();
        // A value of -1 loops forever. One pass lasts 0.3 + 0.3 + step2Time + 0.3 seconds, so it
        // takes 1.9 s when step2Time is 1.
        s.SetLoops(-1);
        s.Append(DOTween.To(() => thumb.localScale,
                x => thumb.localScale = x,
                0.8f * Vector3.one, step1Time)
            .SetEase(Ease.OutCubic))
            .AppendCallback(() =>
            {
                GameUITool.SetActive(true, lightCircle.gameObject);
            })
            .AppendInterval(stayInterval)
            .Append(DOTween.To(() => thumb.localPosition,
                    x => thumb.localPosition = x,
                    enemyPos.localPosition,
                    step2Time)
                .SetEase(Ease.Linear))
            .AppendInterval(stayInterval)
            .AppendCallback(() =>
            {
                 GameUITool.SetActive(false, lightCircle.gameObject);
            });
    }
}
