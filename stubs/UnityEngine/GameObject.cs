// Stand-in for the Unity engine's GameObject and Component: components, activation, messages by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Register(this);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                ChangeHierarchy(() => active = value);
            }
        }

        /// <summary>Runs the change, then wakes, enables or disables what it turned on or off.</summary>
        internal void ChangeHierarchy(Action change)
        {
            List<GameObject> before = Subtree().Where(go => go.activeInHierarchy).ToList();
            change();
            foreach (GameObject go in Subtree())
            {
                bool was = before.Contains(go);
                if (go.activeInHierarchy && !was)
                {
                    go.Activate();
                }
                else if (!go.activeInHierarchy && was)
                {
                    go.Deactivate();
                }
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Subtree())
                {
                    yield return go;
                }
            }
        }

        private void Activate()
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                behaviour.WakeAndEnable();
            }
        }

        private void Deactivate()
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                if (behaviour.enabled && behaviour.awake)
                {
                    Engine.SendByName(behaviour, "OnDisable");
                }
                Engine.StopCoroutines(behaviour);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            Prefab.Fill(component);
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && activeInHierarchy)
            {
                behaviour.WakeAndEnable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree().Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        /// <summary>Calls the named method, public or not, on every component of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                MethodInfo method = Engine.FindMethod(component.GetType(), methodName);
                if (method == null || component.destroyed)
                {
                    continue;
                }
                object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
                // A message naming a coroutine starts it, as in the engine.
                System.Collections.IEnumerator routine = Engine.Call(component, method, args) as System.Collections.IEnumerator;
                if (routine != null)
                {
                    ((MonoBehaviour)component).StartCoroutine(routine);
                }
                received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError(string.Format("SendMessage {0} has no receiver on {1}", methodName, name));
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            bool wasActive = activeInHierarchy;
            Transform ownTransform = transform;
            foreach (Component component in components.ToList())
            {
                component.Remove(wasActive);
            }
            ownTransform.Detach();
            base.DestroyNow();
            Engine.Unregister(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject == null ? base.name : gameObject.name; }
            set { if (gameObject == null) base.name = value; else gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (this is Transform)
            {
                // Destroying a Transform here destroys its whole object, unlike Unity, which
                // refuses to destroy a Transform and logs an error asking for the GameObject to be
                // destroyed instead.
                gameObject.DestroyNow();
                return;
            }
            Remove(gameObject.activeInHierarchy);
        }

        internal virtual void Remove(bool wasActive)
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awake;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy)
                {
                    Engine.SendByName(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        /// <summary>Runs Awake the first time, then OnEnable when enabled, as the object becomes active.</summary>
        internal void WakeAndEnable()
        {
            if (!awake)
            {
                awake = true;
                Engine.SendByName(this, "Awake");
            }
            if (isEnabled && !destroyed)
            {
                Engine.SendByName(this, "OnEnable");
            }
        }

        internal override void Remove(bool wasActive)
        {
            if (awake && wasActive && isEnabled)
            {
                Engine.SendByName(this, "OnDisable");
            }
            if (awake)
            {
                Engine.SendByName(this, "OnDestroy");
            }
            Engine.StopCoroutines(this);
            base.Remove(wasActive);
        }
    }
}
