// Stand-in for the Unity engine (UnityEngine): cameras, renderers, meshes, GUI, animation and
// particles. No picture is made: draws do nothing, and Emit only counts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Camera turns screen points into rays and back with a fixed field of view and the Screen
    /// size; the other classes mostly hold values that scripts set and read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>Perspective, 60 degree vertical field of view, aspect from the screen.</summary>
    public class Camera : Behaviour {
        private static readonly float tanHalf = (float)Math.Tan(Math.PI / 6);
        private static float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p) {
            Vector3 dir = new Vector3((2 * p.x / Screen.width - 1) * tanHalf * aspect, (2 * p.y / Screen.height - 1) * tanHalf, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * tanHalf * aspect) + 1) * Screen.width / 2, (l.y / (l.z * tanHalf) + 1) * Screen.height / 2, l.z);
        }
    }

    public class Texture { }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { }
    }

    public class Sprite { }

    public class Material {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture texture) { textures[name] = texture; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Mesh {
        public Vector3[] vertices;
        public int[] triangles;
        public Color[] colors;
        public int vertexCount { get { return vertices.Length; } }
        /// <summary>
        /// Neither method recomputes anything here, unlike Unity.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component {
        public Mesh sharedMesh;
        /// <summary>
        /// This returns the shared mesh itself, whereas Unity's mesh property makes a copy the
        /// first time it is read and returns that.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } }
    }

    public class GUIStyle { }

    public static class GUI {
        public static Color color = Color.white;
        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        /// <summary>
        /// This always returns the value passed in, while Unity's toggle returns the flipped value
        /// when it is clicked.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }

    public static class GUILayout {
        public static void Label(string text, GUIStyle style) { }
        public static void Label(Texture image) { }
    }

    public static class Graphics {
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    public static class Gizmos {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class Animator : Behaviour {
        public void SetTrigger(string name) { }
    }

    public struct Keyframe {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length { get { return keys.Length; } }

        /// <summary>Linear between keys, held flat beyond the first and last.</summary>
        public float Evaluate(float time) {
            // Unity's curve interpolates with key tangents rather than straight lines.
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++) {
                if (time > keys[i].time) continue;
                Keyframe a = keys[i - 1], b = keys[i];
                return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleEmitter : Component {
        public int particleCount;
        public void Emit() { particleCount++; }
    }

    public class Canvas : Behaviour {
        public float scaleFactor = 1;
    }

    public class RectTransform : Component {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
        public float fillAmount = 1;
        public RectTransform rectTransform {
            get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); }
        }
        public Canvas canvas {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Canvas c = t.gameObject.GetComponent<Canvas>();
                    if (c != null) return c;
                }
                return null;
            }
        }
        public void SetNativeSize() { }
    }

    public class Text : Behaviour {
        public string text = string.Empty;
        public void SetNativeSize() { }
    }

    public class Toggle : Behaviour {
        public bool isOn;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}
