using Holoville.HOTween;
using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// Small tween effects on a GameObject's transform, for sequences to insert.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>Swells the scale by the given share and back, count times, each bounce taking time seconds.</summary>
        public static Sequence Bounce(this GameObject go, float scale, int count, float time)
        {
            Vector3 size = go.transform.localScale;
            Sequence sequence = new Sequence();
            for (int i = 0; i < count; i++)
            {
                sequence.Append(HOTween.To(go.transform, time / 2f, new TweenParms().Prop("localScale", size * (1f + scale))));
                sequence.Append(HOTween.To(go.transform, time / 2f, new TweenParms().Prop("localScale", size)));
            }
            return sequence;
        }

        /// <summary>Grows the scale to one over duration seconds, overshooting a little, as a popup opens.</summary>
        public static Tweener Popup(this GameObject go, float duration)
        {
            return HOTween.To(go.transform, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        }

        /// <summary>Rocks the rotation by angle degrees to each side for time seconds, ending where it started.</summary>
        public static Sequence ShakeRot(this GameObject go, float time = 0.4f, float angle = 7f)
        {
            const float swing = 0.1f;
            Quaternion rotation = go.transform.localRotation;
            Sequence sequence = new Sequence();
            for (int i = 0; i < (int)(time / swing) - 1; i++)
            {
                float side = i % 2 == 0 ? angle : -angle;
                sequence.Append(HOTween.To(go.transform, swing, new TweenParms().Prop("localRotation", rotation * Quaternion.Euler(0f, 0f, side))));
            }
            sequence.Append(HOTween.To(go.transform, swing, new TweenParms().Prop("localRotation", rotation)));
            return sequence;
        }
    }
}
