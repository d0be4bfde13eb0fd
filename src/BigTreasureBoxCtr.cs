/*
 * Plays sounds in step with a Spine treasure-box animation. Awake caches the SkeletonGraphic on
 * the same object and its AnimationState. Start hooks the state's Event callback so that each of
 * two named animation events plays its own AudioManager clip.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class BigTreasureBoxCtr : MonoBehaviour
{
    SkeletonGraphic _spineAnimation;
    Spine.AnimationState spineAnimationState; 
    private void Awake()
    {
        _spineAnimation = GetComponent<SkeletonGraphic>();
        spineAnimationState = _spineAnimation.AnimationState;
        
    }
    void Start()
    {
        _spineAnimation.AnimationState.Event += delegate (TrackEntry trackEntry, Spine.Event e) {
            // Events are matched by exact name, and any other event is ignored.
            if (e.Data.Name == "yaohuangkaishi")
            {
                Debug.Log("摇晃声");
                AudioManager.Instance.Play(29);
            }
            if (e.Data.Name == "kaiqibaoxiang")
            {
                Debug.Log("宝箱开启声");
                AudioManager.Instance.Play(30);
            }
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
