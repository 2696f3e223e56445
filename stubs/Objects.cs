// Stand-in for Unity's objects and components (GameObject, Transform, MonoBehaviour, ...), written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copie un GameObject (un prefab hors de la scene) avec ses enfants, ses composants et leurs valeurs
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.m_Components)
            {
                if (component is Transform)
                    continue;
                // The clone is shallow, so fields of the copied components still point to the
                // original's objects, unlike Unity, which points references inside the copied
                // hierarchy at the clone.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.m_Components.Add(clone);
            }
            foreach (Transform child in original.transform.m_Children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        public override string ToString() => name + " (" + GetType().Name + ")";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_InScene;
        public readonly Transform transform;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Register(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            if (!value && activeInHierarchy)
                Engine.Activate(this, false);
            activeSelf = value;
            if (value && activeInHierarchy)
                Engine.Activate(this, true);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in m_Components)
                if (component is T found)
                    return found;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive) where T : class
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            T found = GetComponent<T>();
            foreach (Transform child in transform.m_Children)
                found ??= child.gameObject.GetComponentInChildren<T>(includeInactive);
            return found;
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string value) =>
            Engine.s_Objects.FindAll(go => go.activeInHierarchy && go.tag == value).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive) where T : class => gameObject.GetComponentInChildren<T>(includeInactive);
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Awoken, m_Started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.s_Invokes.Add(new Engine.Invoke { behaviour = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        private Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Garde les valeurs locales (l'hote construit la scene ainsi)
        public Transform parent
        {
            get => m_Parent;
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                m_Parent?.m_Children.Add(this);
            }
        }

        public Vector3 position
        {
            // A parent's scale is left out of position here, unlike Unity, where it also scales
            // localPosition.
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
            set => localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public Transform GetChild(int index) => m_Children[index];
        public int childCount => m_Children.Count;
        /// <summary>
        /// Only a direct child with exactly that name matches here, while Unity's Find also takes a
        /// path separated by slashes.
        /// </summary>
        public Transform Find(string childName) => m_Children.Find(child => child.name == childName);
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Live<Camera>().Find(camera => camera.CompareTag("MainCamera"));
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public AudioClip lastPlayed; // le son joue en dernier (pas de son ici)

        public void Play() => lastPlayed = clip;
    }

    public class AudioClip : Object { }

    public class Mesh : Object { }

    public class ParticleSystem : Component { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent never adds the required components, unlike Unity,
        /// which adds them.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
