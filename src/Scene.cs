using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Opens and closes the game's screens by name. A scene or popup named N is a GameObject N that
/// carries the component N + "Handler". There is one scene at a time, with an optional overlay, and
/// a stack of popups over it.
/// </summary>
public static class Scene
{
    private class Popup
    {
        public GameObject root;
        public Action<object> callback;
    }

    private class QueuedPopup
    {
        public string name;
        public object param;
        public Action<object> callback;
    }

    /// <summary>
    /// What is open, kept on an object of its own that goes when the engine drops every object.
    /// It applies a scene change in the frame after the one that asked for it.
    /// </summary>
    private class State : MonoBehaviour
    {
        internal GameObject current;
        internal GameObject overlay;
        internal readonly List<Popup> popups = new List<Popup>();
        internal readonly Queue<QueuedPopup> queue = new Queue<QueuedPopup>();
        internal string nextScene;
        internal object nextParam;
        internal float askedAt;
        internal string lockMessage;

        private void Update()
        {
            if (nextScene != null && Time.time > askedAt)
            {
                Apply();
            }
        }
    }

    private static State S
    {
        get { return SingletonMonoBehaviour<State>.Instance; }
    }

    public static bool IsLocked
    {
        get { return S.lockMessage != null; }
    }

    /// <summary>What the lock shows while it is on, else null.</summary>
    public static string LockMessage
    {
        get { return S.lockMessage; }
    }

    public static GameObject Overlay
    {
        get { return S.overlay; }
    }

    /// <summary>The open popups, top first.</summary>
    public static GameObject[] OpenPopups
    {
        get { return S.popups.Select(p => p.root).Reverse().ToArray(); }
    }

    public static GameObject CurrentScene()
    {
        return S.current;
    }

    public static bool IsPopupOpen()
    {
        return S.popups.Count > 0;
    }

    /// <summary>The root of the scene, popup or overlay that go belongs to.</summary>
    public static GameObject FindSceneRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }

    /// <summary>Leaves the current scene and enters the named one on the next frame.</summary>
    public static void ChangeTo(string name, object param = null)
    {
        S.nextScene = name;
        S.nextParam = param;
        S.askedAt = Time.time;
    }

    /// <summary>Opens the popup on top at once.</summary>
    public static void ShowPopup(string name, object param = null, Action<object> callback = null)
    {
        GameObject root = Create(name);
        S.popups.Add(new Popup { root = root, callback = callback });
        root.GetComponent<IPopupWnd>().OnEnterPopup(param);
        root.GetComponent<IHandlerBase>().DoDataExchange();
    }

    /// <summary>Opens the popup now if none is open, else once the open ones have closed.</summary>
    public static void QueuePopup(string name, object param = null, Action<object> callback = null)
    {
        S.queue.Enqueue(new QueuedPopup { name = name, param = param, callback = callback });
        ShowQueued();
    }

    /// <summary>
    /// Leaves the popup, plays its close animation where it has one, then destroys it and hands the
    /// result to its callback.
    /// </summary>
    public static void ClosePopup(string name, object result = null)
    {
        Popup popup = S.popups.LastOrDefault(p => p.root.name == name);
        if (popup == null)
        {
            return;
        }
        S.popups.Remove(popup);
        popup.root.GetComponent<IPopupWnd>().OnLeavePopup();
        Action closed = () =>
        {
            UnityEngine.Object.Destroy(popup.root);
            if (popup.callback != null)
            {
                popup.callback(result);
            }
            ShowQueued();
        };
        PopupAnimation animation = popup.root.GetComponentsInChildren<PopupAnimation>().FirstOrDefault();
        if (animation != null)
        {
            animation.Close(popup.root, closed);
        }
        else
        {
            closed();
        }
    }

    /// <summary>Shows the overlay over the current scene until the scene changes.</summary>
    public static void ShowOverlay(string name, object param = null)
    {
        HideOverlay();
        S.overlay = Create(name);
        S.overlay.GetComponent<IUIOverlay>().OnEnterUIOveray(param);
        S.overlay.GetComponent<IHandlerBase>().DoDataExchange();
    }

    public static void Lock(string message)
    {
        S.lockMessage = message;
    }

    public static void Unlock()
    {
        S.lockMessage = null;
    }

    private static void Apply()
    {
        string name = S.nextScene;
        object param = S.nextParam;
        S.nextScene = null;
        S.nextParam = null;
        HideOverlay();
        if (S.current != null)
        {
            S.current.GetComponent<IGameScene>().OnLeaveScene();
            UnityEngine.Object.Destroy(S.current);
        }
        S.current = Create(name);
        S.current.GetComponent<IGameScene>().OnEnterScene(param);
        S.current.GetComponent<IHandlerBase>().DoDataExchange();
    }

    /// <summary>The back key: OnEscape goes to the top popup, else to the scene.</summary>
    internal static void Escape()
    {
        GameObject target = S.popups.Count > 0 ? S.popups[S.popups.Count - 1].root : S.current;
        if (!IsLocked && target != null)
        {
            target.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
        }
    }

    private static void ShowQueued()
    {
        if (S.popups.Count == 0 && S.queue.Count > 0)
        {
            QueuedPopup next = S.queue.Dequeue();
            ShowPopup(next.name, next.param, next.callback);
        }
    }

    private static void HideOverlay()
    {
        if (S.overlay != null)
        {
            S.overlay.GetComponent<IUIOverlay>().OnLeaveUIOveray();
            UnityEngine.Object.Destroy(S.overlay);
            S.overlay = null;
        }
    }

    private static GameObject Create(string name)
    {
        GameObject root = new GameObject(name);
        root.AddComponent(typeof(Scene).Assembly.GetType(name + "Handler", true));
        return root;
    }
}
