// Stand-in for the Spine Unity runtime (spine-unity 3.6+, namespace Spine.Unity): SkeletonRenderer,
// SkeletonAnimation, SkeletonGraphic and the [SpineAnimation] attribute. Nothing is drawn; each component moves
// its AnimationState on in its Update by the frame's time (Time.deltaTime, or Time.unscaledDeltaTime when set to
// real time) times its timeScale, so animations end and raise Complete as described in Spine.cs.
using System;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Marks a string field as the name of a Spine animation (inspector only).</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineAnimation : Attribute
    {
    }

    /// <summary>Holds the skeleton of a Spine object.</summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized] Skeleton skeletonInstance;

        /// <summary>Made on first use; a clone of the component gets its own.</summary>
        public Skeleton skeleton
        {
            get
            {
                if (skeletonInstance == null || !ReferenceEquals(skeletonInstance.owner, this))
                {
                    skeletonInstance = new Skeleton();
                    skeletonInstance.owner = this;
                }
                return skeletonInstance;
            }
        }

        public Skeleton Skeleton { get { return skeleton; } }
    }

    /// <summary>A Spine object in the world that plays animations.</summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        [NonSerialized] AnimationState stateInstance;
        [NonSerialized] bool realtime;

        /// <summary>Exists as soon as the component does (made on first use); a clone gets its own.</summary>
        public AnimationState state
        {
            get
            {
                if (stateInstance == null || !ReferenceEquals(stateInstance.owner, this))
                {
                    stateInstance = new AnimationState();
                    stateInstance.owner = this;
                }
                return stateInstance;
            }
        }

        public AnimationState AnimationState { get { return state; } }

        /// <summary>Name of the animation on track 0, or null.</summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
        }

        /// <summary>True: play on real time, unaffected by Time.timeScale.</summary>
        public void SetRealtime(bool isRealtime)
        {
            realtime = isRealtime;
        }

        public virtual void Update()
        {
            state.Update((realtime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
        }
    }

    /// <summary>A Spine object drawn in the UI that plays animations.</summary>
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public float timeScale = 1f;
        public bool unscaledTime;

        [NonSerialized] AnimationState stateInstance;

        /// <summary>Exists as soon as the component does (made on first use); a clone gets its own.</summary>
        public AnimationState AnimationState
        {
            get
            {
                if (stateInstance == null || !ReferenceEquals(stateInstance.owner, this))
                {
                    stateInstance = new AnimationState();
                    stateInstance.owner = this;
                }
                return stateInstance;
            }
        }

        public virtual void Update()
        {
            AnimationState.Update((unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
        }
    }
}
