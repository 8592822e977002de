// Stand-in for the Spine skeleton animation runtime: no skeleton data is loaded, so every animation
// is blank and lasts a fixed time, after which Complete is raised (each loop, when looping).
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        /// <summary>The length of every blank animation, in seconds.</summary>
        public const float AnimationLength = 1f;

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        private string current;
        private bool looping;
        private float time;
        private int loopCount;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
            looping = loop;
            time = 0f;
            loopCount = 0;
        }

        internal void Update(float deltaTime)
        {
            if (current == null)
            {
                return;
            }
            time += deltaTime;
            if (time < AnimationLength)
            {
                return;
            }
            loopCount++;
            if (looping)
            {
                time -= AnimationLength;
            }
            else
            {
                current = null;
            }
            if (Complete != null)
            {
                Complete(this, 0, loopCount);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public bool loop;
        public Spine.AnimationState state = new Spine.AnimationState();

        private string animationName;

        /// <summary>Setting another name starts it on track 0 with the current loop flag.</summary>
        public string AnimationName
        {
            get { return animationName; }
            set
            {
                if (animationName == value)
                {
                    return;
                }
                animationName = value;
                state.SetAnimation(0, value, loop);
            }
        }

        private void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
