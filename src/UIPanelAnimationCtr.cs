using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
public class UIPanelAnimationCtr : MonoBehaviour
{
    public AnimationCurve animationCurve;
    public float PopOutTime = 0.8f;
    public UnityEvent action;
    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        // The scale is reset to 0.2 before the tween starts, so every enable pops in from the same
        // size even after an interrupted tween, which is killed first.
        GetComponent<RectTransform>().DOKill();
        SetStartLocalScale( GetComponent<RectTransform>());
        PopOutAnimation(GetComponent<RectTransform>());
        
        
    }
    void OnDisable()
    {
        // Resetting on disable keeps the next enable from flashing at full size for a frame.
        SetStartLocalScale(GetComponent<RectTransform>());
    }
    void SetStartLocalScale(params RectTransform[] rects)
    {
        for (int i = 0; i < rects.Length; i++)
        {
            rects[i].localScale = 0.2f * Vector3.one;
        }
    }
    
    
   void PopOutAnimation(params RectTransform[] rects)
   {
       for(int i=0;i< rects.Length;i++)
       {
           // The Animator is turned on only after the scale tween finishes, so it cannot fight the
           // tween over the scale.
           rects[i].DOScale(1, PopOutTime).SetEase(animationCurve).OnComplete(() =>
           {
               // Throws if no listener object was assigned to action.
               action.Invoke();
               var animator = GetComponent<Animator>();
               if (animator)
               {
                   animator.enabled = true;
               }
           });
       }
   }
   
}
