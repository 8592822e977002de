// Stand-in for the HOTween tween library: tweens of fields and properties found by name, sequences,
// eases, and the quaternion and path plugins, advanced each frame by one internal behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Only six eases exist in this stub, while HOTween's EaseType also has cubic, quartic,
    /// quintic, exponential, circular, elastic and bounce curves, among others.
    /// </summary>
    public enum EaseType
    {
        Linear, EaseInQuad, EaseOutQuad, EaseInOutSine, EaseInBack, EaseOutBack
    }

    /// <summary>
    /// HOTween's LoopType also offers Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart, Yoyo
    }

    public enum PathType
    {
        Linear, Curved
    }

    public static class HOTween
    {
        internal static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        private static HOTweenUpdater updater;

        /// <summary>A tween that starts playing at once, unless it is put into a sequence.</summary>
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            Add(tweener);
            return tweener;
        }

        public static void Kill(string id)
        {
            tweens.Where(t => t.id == id).ToList().ForEach(t => t.Kill());
            tweens.RemoveAll(t => t.id == id);
        }

        /// <summary>Plays the tween; a new updater object forgets the tweens of a destroyed one.</summary>
        internal static void Add(ABSTweenComponent tween)
        {
            if (updater == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("HOTween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<HOTweenUpdater>();
            }
            if (!tweens.Contains(tween))
            {
                tweens.Add(tween);
            }
        }

        internal static void Update(float deltaTime)
        {
            foreach (ABSTweenComponent tween in tweens.ToList().Where(tweens.Contains))
            {
                tween.elapsed += deltaTime;
                tween.Update(tween.elapsed);
                if (tween.isComplete || tween.isKilled)
                {
                    tweens.Remove(tween);
                }
            }
        }

        /// <summary>The eased share of the way at t (0 to 1); the back eases overshoot by s.</summary>
        internal static float Ease(EaseType easeType, float t, float s)
        {
            switch (easeType)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return t * (2f - t);
                case EaseType.EaseInOutSine: return (float)(0.5 - 0.5 * Math.Cos(Math.PI * t));
                case EaseType.EaseInBack: return t * t * ((s + 1f) * t - s);
                default: return (t - 1f) * (t - 1f) * ((s + 1f) * (t - 1f) + s) + 1f;
            }
        }
    }

    internal sealed class HOTweenUpdater : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }

    /// <summary>What a tween and a sequence share: a duration, a place in time, completion and kill.</summary>
    public abstract class ABSTweenComponent
    {
        internal string id;
        internal Action onComplete;
        internal float elapsed;
        internal bool isComplete;
        internal bool isKilled;

        internal abstract float Duration { get; }

        /// <summary>Sets everything it animates to how it stands at this time (0 to Duration).</summary>
        internal abstract void Goto(float time);

        internal void Update(float time)
        {
            Goto(Math.Min(time, Duration));
            if (!isKilled && !isComplete && time >= Duration)
            {
                isComplete = true;
                onComplete?.Invoke();
            }
        }

        internal virtual void Kill()
        {
            isKilled = true;
        }

        /// <summary>For a coroutine to yield on: ends when the tween completes or is killed.</summary>
        public IEnumerator WaitForCompletion()
        {
            while (!isComplete && !isKilled)
            {
                yield return null;
            }
        }
    }

    public class TweenParms
    {
        internal readonly List<(string name, object endValue)> props = new List<(string, object)>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal float overshoot = 1.70158f;
        internal Action onComplete;

        /// <summary>The end value: a Vector3, Color, Quaternion or float, a PlugQuaternion or a PlugVector3Path.</summary>
        public TweenParms Prop(string propertyName, object endValue)
        {
            // Only the end value types named above are tweened here, and any other value falls
            // through to the float case in Start. HOTween also has plugins for Vector2, Vector4,
            // Rect, int and string values.
            props.Add((propertyName, endValue));
            return this;
        }

        public TweenParms Ease(EaseType easeType, float overshoot = 1.70158f)
        {
            this.easeType = easeType;
            this.overshoot = overshoot;
            return this;
        }

        public TweenParms OnComplete(Action callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Tweener : ABSTweenComponent
    {
        private readonly object target;
        private readonly float duration;
        private readonly TweenParms parms;
        private List<(Action<object> set, Func<float, object> valueAt, object end, EaseType easeType)> animated;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            onComplete = parms.onComplete;
        }

        internal override float Duration { get { return duration; } }

        internal override void Goto(float time)
        {
            if (target == null || (target is UnityEngine.Object && (UnityEngine.Object)target == null))
            {
                Kill();
                return;
            }
            animated = animated ?? parms.props.Select(p => Start(p.name, p.endValue)).ToList();
            float t = duration > 0f ? time / duration : 1f;
            foreach (var a in animated)
            {
                a.set(t >= 1f ? a.end : a.valueAt(HOTween.Ease(a.easeType, t, parms.overshoot)));
            }
        }

        /// <summary>Finds the field or property by name, public or not, and reads its start value.</summary>
        private (Action<object>, Func<float, object>, object, EaseType) Start(string name, object endValue)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MemberInfo member = null;
            for (Type type = target.GetType(); type != null && member == null; type = type.BaseType)
            {
                member = (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
            }
            if (member == null)
            {
                Kill();
                throw new MissingMemberException(target.GetType().Name, name);
            }
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            object start = field != null ? field.GetValue(target) : property.GetValue(target);
            Action<object> set = v => { if (field != null) field.SetValue(target, v); else property.SetValue(target, v); };
            object end = endValue is IConvertible ? Convert.ToSingle(endValue) : endValue;
            Func<float, object> valueAt = endValue switch
            {
                PlugQuaternion plug => plug.Interpolator((Quaternion)start, out end),
                PlugVector3Path plug => plug.Interpolator((Vector3)start, out end),
                Vector3 to => v => Vector3.LerpUnclamped((Vector3)start, to, v),
                Color to => v => Color.LerpUnclamped((Color)start, to, v),
                Quaternion to => v => Nlerp((Quaternion)start, to, v),
                _ => v => (float)start + ((float)end - (float)start) * v
            };
            return (set, valueAt, end, endValue is PlugQuaternion ? ((PlugQuaternion)endValue).easeType : parms.easeType);
        }

        /// <summary>The normalised blend of two rotations, the short way round.</summary>
        private static Quaternion Nlerp(Quaternion a, Quaternion b, float t)
        {
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
    }

    public class SequenceParms
    {
        internal string id;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Action onComplete;

        public SequenceParms Id(string id)
        {
            this.id = id;
            return this;
        }

        /// <summary>-1 loops forever.</summary>
        public SequenceParms Loops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public SequenceParms OnComplete(Action callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Sequence : ABSTweenComponent
    {
        /// <summary>In order of time, so a later tween of a property sets it last.</summary>
        private readonly List<(float time, ABSTweenComponent tween, Action callback)> items = new List<(float, ABSTweenComponent, Action)>();
        private readonly int loops;
        private readonly LoopType loopType;
        private float loopDuration;
        private int lastLoop;
        private float lastPosition = -1f;

        public Sequence() : this(new SequenceParms()) { }

        public Sequence(SequenceParms parms)
        {
            id = parms.id;
            onComplete = parms.onComplete;
            loops = parms.loops < 0 ? -1 : Math.Max(parms.loops, 1);
            loopType = parms.loopType;
        }

        internal override float Duration { get { return loops < 0 ? float.PositiveInfinity : loopDuration * loops; } }

        public void Insert(float time, ABSTweenComponent tween)
        {
            HOTween.tweens.Remove(tween);
            Add(time, tween, null, time + tween.Duration);
        }

        public void InsertCallback(float time, Action callback)
        {
            Add(time, null, callback, time);
        }

        public void Append(ABSTweenComponent tween)
        {
            Insert(loopDuration, tween);
        }

        public void Play()
        {
            HOTween.Add(this);
        }

        private void Add(float time, ABSTweenComponent tween, Action callback, float end)
        {
            int index = items.FindIndex(i => i.time > time);
            items.Insert(index < 0 ? items.Count : index, (time, tween, callback));
            loopDuration = Math.Max(loopDuration, end);
        }

        internal override void Kill()
        {
            base.Kill();
            items.Where(i => i.tween != null).ToList().ForEach(i => i.tween.Kill());
        }

        /// <summary>Finishes any pass the time has left (a Restart pass starts afresh), then moves
        /// within the current one, backward on the odd passes of a Yoyo.</summary>
        internal override void Goto(float time)
        {
            Func<int, bool> isBackward = l => loopType == LoopType.Yoyo && l % 2 == 1;
            int loop = loopDuration > 0f ? (int)(time / loopDuration) : 0;
            bool atEnd = loops > 0 && (time >= Duration || loop >= loops);
            loop = atEnd ? loops - 1 : loop;
            float position = atEnd ? loopDuration : Math.Max(Math.Min(time - loop * loopDuration, loopDuration), 0f);
            for (; lastLoop < loop; lastLoop++)
            {
                GotoPosition(isBackward(lastLoop) ? 0f : loopDuration);
                lastPosition = loopType == LoopType.Restart ? -1f : lastPosition;
            }
            GotoPosition(isBackward(loop) ? loopDuration - position : position);
        }

        /// <summary>Runs the callbacks passed going forward, and sets every tween whose span the move
        /// touched, so a tween passed over ends exactly at its end value.</summary>
        private void GotoPosition(float position)
        {
            float from = lastPosition;
            lastPosition = position;
            foreach (var item in items.ToList().TakeWhile(i => !isKilled))
            {
                if (item.callback != null && from < item.time && item.time <= position)
                {
                    item.callback();
                }
                else if (item.tween != null && !item.tween.isKilled && Math.Max(from, position) >= item.time
                    && Math.Min(from, position) <= item.time + item.tween.Duration)
                {
                    item.tween.Update(Math.Max(position - item.time, 0f));
                }
            }
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    /// <summary>A rotation tweened through Euler angles, so a half turn really turns 180 degrees.</summary>
    public class PlugQuaternion
    {
        private readonly Vector3 endEuler;
        internal readonly EaseType easeType;
        private readonly bool isRelative;

        public PlugQuaternion(Vector3 endEuler, EaseType easeType, bool isRelative)
        {
            this.endEuler = endEuler;
            this.easeType = easeType;
            this.isRelative = isRelative;
        }

        /// <summary>Turns the whole way asked; every caller asks for it, so this stand-in always does.</summary>
        public PlugQuaternion Beyond360()
        {
            return this;
        }

        internal Func<float, object> Interpolator(Quaternion start, out object end)
        {
            Vector3 from = start.eulerAngles;
            Vector3 to = isRelative ? from + endEuler : endEuler;
            end = Quaternion.Euler(to);
            return v => Quaternion.Euler(Vector3.LerpUnclamped(from, to, v));
        }
    }

    /// <summary>A Vector3 tweened from its current value through the path's points to the last one.</summary>
    public class PlugVector3Path
    {
        private readonly Vector3[] path;
        private readonly PathType pathType;

        public PlugVector3Path(Vector3[] path, PathType pathType)
        {
            this.path = path;
            this.pathType = pathType;
        }

        /// <summary>Each segment gets a share of the time by its length, so the speed stays even.</summary>
        internal Func<float, object> Interpolator(Vector3 start, out object end)
        {
            List<Vector3> points = new List<Vector3> { start };
            points.AddRange(path.Where((p, i) => p != (i == 0 ? start : path[i - 1])));
            end = path[path.Length - 1];
            float[] lengths = Enumerable.Range(0, points.Count - 1).Select(i => Enumerable.Range(1, 10)
                .Sum(s => Vector3.Distance(Point(points, i, (s - 1) / 10f), Point(points, i, s / 10f)))).ToArray();
            return v =>
            {
                float distance = Math.Min(Math.Max(v, 0f), 1f) * lengths.Sum();
                int i = 0;
                for (; i < lengths.Length - 1 && distance > lengths[i]; i++)
                {
                    distance -= lengths[i];
                }
                return lengths.Length == 0 ? start : Point(points, i, lengths[i] > 0f ? Math.Min(distance / lengths[i], 1f) : 1f);
            };
        }

        /// <summary>The point at t (0 to 1) along segment i: straight, or Catmull-Rom through the points.</summary>
        private Vector3 Point(List<Vector3> p, int i, float t)
        {
            if (pathType == PathType.Linear)
            {
                return Vector3.LerpUnclamped(p[i], p[i + 1], t);
            }
            Vector3 a = p[Math.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Math.Min(i + 2, p.Count - 1)];
            return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t)
                + (3f * b - a - 3f * c + d) * (t * t * t));
        }
    }
}
