// Stand-in for Spine's Unity components (Spine.Unity): SkeletonAnimation and SkeletonGraphic hold an
// AnimationState that their Update advances, start their starting animation, and draw nothing.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public class SkeletonAnimation : MonoBehaviour, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string AnimationName;
        public bool loop;
        public float timeScale = 1;
        [NonSerialized] AnimationState state;
        [NonSerialized] Skeleton skeleton;

        public AnimationState AnimationState => state ?? (state = new AnimationState());
        public Skeleton Skeleton => skeleton ?? (skeleton = new Skeleton());
        public bool valid => true;

        /// <summary>
        /// This only drops the AnimationState, so the next read makes an empty one and keeps the
        /// Skeleton. The real component rebuilds both from skeletonDataAsset.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite) state = null;
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(AnimationName) && AnimationState.GetCurrent(0) == null) AnimationState.SetAnimation(0, AnimationName, loop);
        }

        void Update() => AnimationState.Update(Time.deltaTime * timeScale);
    }

    public class SkeletonGraphic : MaskableGraphic, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1;
        public bool freeze;
        public bool unscaledTime;
        [NonSerialized] AnimationState state;
        [NonSerialized] Skeleton skeleton;

        public AnimationState AnimationState => state ?? (state = new AnimationState());
        public Skeleton Skeleton => skeleton ?? (skeleton = new Skeleton());

        public void Initialize(bool overwrite)
        {
            if (overwrite) state = null;
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(startingAnimation) && AnimationState.GetCurrent(0) == null) AnimationState.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Update()
        {
            if (!freeze) AnimationState.Update((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : PropertyAttribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }
}
