// Stand-in for the Unity engine (not here): scene objects, components, the transform hierarchy,
// box-collider raycasts, the camera's screen rays, materials and resources. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public enum PrimitiveType { Cube }
    public enum CameraClearFlags { Skybox }
    public enum LightType { Directional }

    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Application.pendingDestroy.Add(obj);
        public static Object FindObjectOfType(Type type) =>
            GameObject.all.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        /// <summary>
        /// This gives just the name, where Unity also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object {
        /// <summary>Every live object, in creation order.</summary>
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) {
            var c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Application.Call(b, "Awake");
            return c;
        }
        /// <summary>
        /// The whole name is matched literally here. Unity reads a name containing "/" as a
        /// hierarchy path and skips inactive objects.
        /// </summary>
        public static GameObject Find(string name) => all.Find(g => g.name == name);
        /// <summary>
        /// Any tag string is accepted here, giving an empty array when no object has it. Unity
        /// throws for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.FindAll(g => g.tag == tag).ToArray();
        /// <summary>
        /// The cube gets only a Renderer and a BoxCollider here. Unity's cube also has a
        /// MeshFilter, and its renderer is a MeshRenderer.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) {
            var g = new GameObject(type.ToString());
            g.AddComponent<Renderer>();
            g.AddComponent<BoxCollider>();
            return g;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component {
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
                localScale = value == null ? s : Divide(s, value.lossyScale);
            }
        }
        public Vector3 position {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }
        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public class Behaviour : Component {
        /// <summary>
        /// This is a plain field here: setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Application.StartCoroutine(this, routine);
    }

    public class Renderer : Component {
        bool instanced;
        public Material[] sharedMaterials = new Material[1];
        public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
        /// <summary>The first use gives this renderer its own copies.</summary>
        public Material[] materials {
            get {
                if (!instanced) sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
                instanced = true;
                return sharedMaterials;
            }
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
    }

    public static class Physics {
        /// <summary>The nearest box collider along the ray; one that holds the ray's origin is passed over.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = default;
            bool found = false;
            foreach (var box in GameObject.all.SelectMany(g => g.components).OfType<BoxCollider>()) {
                Transform t = box.transform;
                Quaternion inverse = Quaternion.Inverse(t.rotation);
                Vector3 o = inverse * (ray.origin - t.position), d = inverse * ray.direction;
                Vector3 half = Vector3.Scale(box.size, t.lossyScale) / 2;
                float near = 0, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3; i++) {
                    if (Math.Abs(d[i]) < 1e-9f) {
                        if (Math.Abs(o[i]) > half[i]) far = -1;
                        continue;
                    }
                    float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                }
                if (axis < 0 || near > far || (found && near >= hitInfo.distance)) continue;
                float sign = -Math.Sign(d[axis]);
                Vector3 normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, normal = t.rotation * normal, distance = near, transform = t };
                found = true;
            }
            return found;
        }
    }

    /// <summary>Perspective, vertical field of view 60, the screen's aspect; screen origin bottom-left.</summary>
    public class Camera : Behaviour {
        public CameraClearFlags clearFlags;
        public Color backgroundColor;
        static readonly float tanHalf = (float)Math.Tan(Math.PI / 6), aspect = (float)Screen.width / Screen.height;
        /// <summary>
        /// A disabled camera still counts here. Unity's Camera.main takes only an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * new Vector3(
            (2 * position.x / Screen.width - 1) * tanHalf * aspect, (2 * position.y / Screen.height - 1) * tanHalf, 1));
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / (l.z * tanHalf * aspect) + 1) * Screen.width / 2, (l.y / (l.z * tanHalf) + 1) * Screen.height / 2, l.z);
        }
    }

    public class Light : Behaviour {
        public LightType type;
        public float intensity, range;
    }

    public class AudioListener : Behaviour { }

    public class AudioClip : Object { }

    /// <summary>Nothing is heard: a play is logged.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float minDistance, maxDistance, volume = 1;
        /// <summary>
        /// Here isPlaying is a settable field that stays true until Stop. Unity's is read-only and
        /// turns false when a non-looping clip ends.
        /// </summary>
        public bool loop, isPlaying;
        public void Play() {
            isPlaying = true;
            Debug.Log("AudioSource plays " + clip + " at volume " + volume);
        }
        public void Stop() => isPlaying = false;
    }

    public class Material : Object {
        /// <summary>The properties set on it, by name.</summary>
        public Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(string name) { this.name = name; }
        public Material(Material source) {
            name = source.name + " (Instance)";
            properties = new Dictionary<string, object>(source.properties);
        }
        /// <summary>
        /// This is true only for properties set on this material, while Unity answers from the
        /// shader's properties.
        /// </summary>
        public bool HasProperty(string propertyName) => properties.ContainsKey(propertyName);
        public void SetColor(string propertyName, Color value) => properties[propertyName] = value;
        public void SetMatrix(string propertyName, Matrix4x4 value) => properties[propertyName] = value;
        public void SetTextureOffset(string propertyName, Vector2 value) => properties[propertyName] = value;
        public Vector2 GetTextureOffset(string propertyName) => properties.TryGetValue(propertyName, out var v) && v is Vector2 o ? o : Vector2.zero;
    }

    public class GUISkin : Object { }

    /// <summary>
    /// The type argument is ignored here: Load gives a Material or null whatever type is asked for,
    /// while Unity returns an asset of that type.
    /// </summary>
    public static class Resources {
        /// <summary>A blank material named path where Resources/path.mat lies beside the program; else null.</summary>
        public static Object Load(string path, Type systemTypeInstance) =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat")) ? new Material(path) : null;
    }
}
