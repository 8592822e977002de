// Stand-in for the Unity engine's player loop. The host part (RunFrame, RunSeconds, Pause,
// PressKey, SetReachability, SetScreen, Reset) does what the engine does and no script can.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>One frame of a 60 frames-a-second player.</summary>
        public const float FrameTime = 1f / 60f;

        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float secondsLeft;
        }

        private sealed class PendingDestroy
        {
            public Object target;
            public float secondsLeft;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static readonly ConcurrentQueue<Action> mainThreadActions = new ConcurrentQueue<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static int frameCount;

        public static void RunFrame()
        {
            // Every frame lasts exactly 1/60 s times the time scale, unlike Unity, where deltaTime
            // follows the real length of each frame; at a time scale of 0.5, each frame adds about
            // 0.0083 s to Time.time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            List<Behaviour> behaviours = objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    SendByName(behaviour, "Start");
                }
                if (IsRunning(behaviour))
                {
                    SendByName(behaviour, "Update");
                }
            }
            Action action;
            while (mainThreadActions.TryDequeue(out action))
            {
                action();
            }
            foreach (Invocation invocation in invocations.ToList())
            {
                invocation.secondsLeft -= Time.deltaTime;
                if (invocation.secondsLeft <= 0f && invocations.Remove(invocation) && Object.IsAlive(invocation.owner))
                {
                    Call(invocation.owner, FindMethod(invocation.owner.GetType(), invocation.methodName), null);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.startFrame == frameCount || coroutine.done || coroutine.waitingFor is WaitForEndOfFrame)
                {
                    continue;
                }
                if (coroutine.waitingFor is WaitForSeconds && (coroutine.secondsLeft -= Time.deltaTime) > 0f)
                {
                    continue;
                }
                if (coroutine.waitingFor is Coroutine && !((Coroutine)coroutine.waitingFor).done)
                {
                    continue;
                }
                coroutine.Step();
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.waitingFor is WaitForEndOfFrame)
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (PendingDestroy pending in destroys.ToList())
            {
                pending.secondsLeft -= Time.deltaTime;
                if (pending.secondsLeft <= 0f && destroys.Remove(pending))
                {
                    pending.target.DestroyNow();
                }
            }
            frameCount++;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>Runs frames until this much unscaled time has passed.</summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-3));
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour behaviour in objects.SelectMany(go => go.components.OfType<Behaviour>()).ToList())
            {
                MethodInfo method = FindMethod(behaviour.GetType(), "OnApplicationPause");
                if (method != null && Object.IsAlive(behaviour))
                {
                    Call(behaviour, method, new object[] { paused });
                }
            }
        }

        /// <summary>The key reads as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void SetReachability(NetworkReachability reachability)
        {
            Application.internetReachability = reachability;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Drops every object, coroutine and saved pref, for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
            }
            objects.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroys.Clear();
            mainThreadActions.Clear();
            PlayerPrefs.DeleteAll();
            Billing.InAppStore.Reset();
            DWATTHelper.events.Clear();
            Application.openedURLs.Clear();
            Social.Reset();
            BunnyPopAlarm.Reset();
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.NextFrame();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SetScreen(720, 1280);
        }

        /// <summary>Runs the action on the main thread in the next frame's Update, from any thread.</summary>
        internal static void RunOnMainThread(Action action)
        {
            mainThreadActions.Enqueue(action);
        }

        internal static GameObject Find(string name)
        {
            return objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        private static bool IsRunning(Behaviour behaviour)
        {
            return Object.IsAlive(behaviour) && behaviour.enabled && behaviour.awake && behaviour.gameObject.activeInHierarchy;
        }

        internal static void QueueDestroy(Object target, float seconds)
        {
            destroys.Add(new PendingDestroy { target = target, secondsLeft = seconds });
        }

        /// <summary>An instance method of that name with at most one parameter, public or not, in the class or a base.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script's method is rethrown with its own stack trace and
                // ends the frame at that point, unlike Unity, which logs an exception from a
                // script message and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void SendByName(Behaviour behaviour, string name)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method != null && method.GetParameters().Length == 0 && Object.IsAlive(behaviour))
            {
                Call(behaviour, method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(owner, routine, methodName) { startFrame = frameCount };
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(Behaviour owner, string methodName = null)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)))
            {
                coroutine.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float seconds)
        {
            invocations.Add(new Invocation { owner = owner, methodName = methodName, secondsLeft = seconds });
        }
    }
}
