// Stand-in for the Unity engine (not Unity's code): rendering, animation, camera, physics bodies, input, screen and UI classes that hold their values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    // The components that AddComponent adds with the class (read from the Type fields).
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        // The same number for the same property name.
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id))
                {
                    id = ids.Count + 1;
                    ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        Material() : this((Shader)null)
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "Material" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    // Shader values for one renderer, by property id.
    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public float GetFloat(int nameID)
        {
            return floats.TryGetValue(nameID, out float v) ? v : 0f;
        }

        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public void SetColor(int nameID, Color value)
        {
            colors[nameID] = value;
        }

        public void Clear()
        {
            floats.Clear();
            colors.Clear();
        }

        internal void CopyTo(MaterialPropertyBlock other)
        {
            other.Clear();
            foreach (KeyValuePair<int, float> f in floats)
            {
                other.floats[f.Key] = f.Value;
            }
            foreach (KeyValuePair<int, Color> c in colors)
            {
                other.colors[c.Key] = c.Value;
            }
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
        public float pixelsPerUnit { get; set; } = 100f;

        // The sprite's box in world units, around its centre.
        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }
    }

    public class Renderer : Component
    {
        Material sharedMaterialValue;
        [NonSerialized] bool ownMaterial;
        [NonSerialized] MaterialPropertyBlock properties;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return sharedMaterialValue; }
            set
            {
                sharedMaterialValue = value;
                ownMaterial = false;
            }
        }

        // This renderer's own copy of its material, made on first use.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterialValue = sharedMaterialValue == null ? new Material((Shader)null) : new Material(sharedMaterialValue);
                    ownMaterial = true;
                }
                return sharedMaterialValue;
            }
            set
            {
                sharedMaterialValue = value;
                ownMaterial = true;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock block)
        {
            if (properties == null)
            {
                properties = new MaterialPropertyBlock();
            }
            block.CopyTo(properties);
        }

        // The drawn size before the object's scale.
        internal virtual Vector3 LocalSize
        {
            get { return Vector3.zero; }
        }

        // The world box of what is drawn: the local size scaled, around the object's position.
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Vector3 LocalSize
        {
            get { return sprite == null ? Vector3.zero : sprite.bounds.size; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime, float length)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        // Time in the state, in lengths of the state (1 when played once through).
        public float normalizedTime { get; }
        public float length { get; }

        // Matches the state's name, with or without its layer ("BaseLayer.Run" or "Run").
        public bool IsName(string name)
        {
            return stateName != null && Animator.ShortName(name) == stateName;
        }
    }

    // A data object that is not on a game object.
    public class ScriptableObject : Object
    {
    }

    // Callbacks of an animator's states, overridden by the game.
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // Holds the parameters and the current state. Play and SetTrigger move to the state of that name at the animator's
    // next update (after the frame's Update), calling the state behaviours' exit and enter. Every state lasts
    // stateLength seconds. The animator controller asset's part is set in a view: the transitions (a state moves on
    // when its parameter has the value, and when it has played exitTime of its length) and the functions its clips
    // call (sent to the object at a time of a state). Enabled again, the animator starts over at its first state.
    public class Animator : Behaviour
    {
        [Serializable]
        public class Transition
        {
            public string from = "";
            public string to;
            public string parameter;
            public float value;
            public float exitTime;
        }

        [Serializable]
        public class ClipEvent
        {
            public string state;
            public float time;
            public string function;
        }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        [NonSerialized] string pendingState;
        [NonSerialized] float stateTime;
        [NonSerialized] float lastTime;
        [NonSerialized] string firstState;
        [NonSerialized] int lastFrame = -2;
        [NonSerialized] float eventTime;
        float speedValue = 1f;
        // The controller asset: a JSON file under Resources ({"state", "stateLength", "transitions", "events"}) that views share.
        public string controller;
        public List<Transition> transitions = new List<Transition>();
        public List<ClipEvent> events = new List<ClipEvent>();

        class ControllerAsset
        {
            public string state = "";
            public float stateLength;
            public List<Transition> transitions = new List<Transition>();
            public List<ClipEvent> events = new List<ClipEvent>();
        }

        static readonly Dictionary<string, ControllerAsset> assets = new Dictionary<string, ControllerAsset>();

        void LoadController()
        {
            if (!assets.TryGetValue(controller, out ControllerAsset asset))
            {
                TextAsset text = Resources.Load<TextAsset>(controller);
                asset = text == null ? new ControllerAsset() : System.Text.Json.JsonSerializer.Deserialize<ControllerAsset>(text.text,
                    new System.Text.Json.JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = System.Text.Json.JsonCommentHandling.Skip });
                assets[controller] = asset;
            }
            if (state == "")
            {
                state = asset.state;
            }
            if (asset.stateLength > 0f)
            {
                stateLength = asset.stateLength;
            }
            transitions.AddRange(asset.transitions);
            events.AddRange(asset.events);
        }

        // The current state's name (without its layer); a view may set the state the animator starts in.
        public string state = "";
        public float stateLength = 1f;

        public float speed
        {
            get { return speedValue; }
            set
            {
                Advance();
                speedValue = value;
            }
        }

        internal static string ShortName(string name)
        {
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        void Advance()
        {
            float now = Time.time;
            stateTime += (now - lastTime) * speedValue;
            lastTime = now;
        }

        AnimatorStateInfo Info()
        {
            Advance();
            return new AnimatorStateInfo(state, stateLength > 0f ? stateTime / stateLength : 0f, stateLength);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Info();
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime = 0f)
        {
            pendingState = ShortName(stateName);
        }

        void Enter(string next, bool exitOld)
        {
            if (exitOld && state != "")
            {
                AnimatorStateInfo old = Info();
                foreach (StateMachineBehaviour b in behaviours.ToList())
                {
                    b.OnStateExit(this, old, 0);
                }
            }
            state = next;
            Advance();
            stateTime = 0f;
            eventTime = -1f;
            AnimatorStateInfo info = Info();
            foreach (StateMachineBehaviour b in behaviours.ToList())
            {
                b.OnStateEnter(this, info, 0);
            }
        }

        bool Holds(Transition t, float normalizedTime)
        {
            if (t.from != "" && t.from != state || t.exitTime > 0f && normalizedTime < t.exitTime)
            {
                return false;
            }
            if (string.IsNullOrEmpty(t.parameter))
            {
                return t.exitTime > 0f;
            }
            object v = parameters.TryGetValue(t.parameter, out object found) ? found : null;
            float have = v is bool b ? (b ? 1f : 0f) : v is int i ? i : v is float f ? f : 0f;
            return have == t.value;
        }

        // The animator's update, once a frame for an active animator (the engine calls it after Update).
        internal void Step()
        {
            bool enabledAgain = lastFrame != Time.frameCount - 1;
            lastFrame = Time.frameCount;
            if (firstState == null)
            {
                if (!string.IsNullOrEmpty(controller))
                {
                    LoadController();
                }
                firstState = state;
            }
            if (enabledAgain && firstState != "")
            {
                Enter(firstState, false);
            }
            if (pendingState != null)
            {
                string next = pendingState;
                pendingState = null;
                Enter(next, true);
            }
            float now = Info().normalizedTime;
            foreach (ClipEvent e in events.Where(e => e.state == state && e.time > eventTime && e.time <= now).ToList())
            {
                gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
            }
            eventTime = now;
            Transition taken = transitions.FirstOrDefault(t => Holds(t, now));
            if (taken != null)
            {
                Enter(taken.to, true);
            }
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Play(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        // The state behaviour of that type; this animator's own one, made on first use (the controller asset's part).
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            T found = behaviours.OfType<T>().FirstOrDefault();
            if (found == null)
            {
                found = (T)Activator.CreateInstance(typeof(T), true);
                behaviours.Add(found);
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // The enabled camera on the object tagged "MainCamera", else the first enabled camera; looked up each time.
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        // (0,0) is the bottom left of the view, (1,1) the top right; z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float halfH = orthographicSize, halfW = halfH * aspect;
            return t.position + t.right * ((position.x - 0.5f) * 2f * halfW) + t.up * ((position.y - 0.5f) * 2f * halfH) + t.forward * position.z;
        }
    }

    // A UI object's transform: its anchored position is its local position in the plane (no anchors are laid out here).
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2 LocalSize
        {
            get { return Vector2.zero; }
        }

        // The world box of the collider: its size scaled by the object's scale, around the object's position.
        public Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.Scale(LocalSize, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize
        {
            get { return size; }
        }
    }

    // A moving body: its velocity carries the object along as time passes (applied whenever the body is read or changed).
    public class Rigidbody2D : Component
    {
        Vector2 velocityValue;
        [NonSerialized] float lastTime = -1f;

        void Move()
        {
            float now = Time.time;
            if (lastTime >= 0f && velocityValue != Vector2.zero && now > lastTime)
            {
                transform.position += (Vector3)(velocityValue * (now - lastTime));
            }
            lastTime = now;
        }

        public Vector2 position
        {
            get
            {
                Move();
                return transform.position;
            }
            set
            {
                Move();
                transform.position = new Vector3(value.x, value.y, transform.position.z);
            }
        }

        public Vector2 velocity
        {
            get { return velocityValue; }
            set
            {
                Move();
                velocityValue = value;
            }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0,
        J = 106
    }

    // No input device here: no key, button or axis is ever pressed.
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }
    }

    public static class SystemInfo
    {
        static string id;

        // A stable id for this device: a hash of the machine's name and the game's data folder (one device a folder).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Application.persistentDataPath));
                    id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    namespace UI
    {
        public class Image : Behaviour
        {
            public Sprite sprite { get; set; }
            public Material material { get; set; }
            public float fillAmount { get; set; } = 1f;
        }

        public class Text : Behaviour
        {
            public string text { get; set; } = "";
        }
    }

    namespace Events
    {
        public delegate void UnityAction();

        // A call set up in the editor (in a view here): a method of a component, by name.
        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        [Serializable]
        public class UnityEvent
        {
            readonly List<UnityAction> listeners = new List<UnityAction>();
            public List<PersistentCall> calls = new List<PersistentCall>();

            public void AddListener(UnityAction call)
            {
                listeners.Add(call);
            }

            public void RemoveListener(UnityAction call)
            {
                listeners.Remove(call);
            }

            public void Invoke()
            {
                foreach (PersistentCall call in calls)
                {
                    (call.target as MonoBehaviour)?.Call(call.methodName);
                }
                foreach (UnityAction call in listeners.ToList())
                {
                    call?.Invoke();
                }
            }
        }
    }

    // The game imports these namespaces but calls nothing in them.
    namespace EventSystems
    {
        static class Unused
        {
        }
    }

    namespace Networking
    {
        static class Unused
        {
        }
    }
}
