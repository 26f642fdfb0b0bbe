// Stand-in for Unity's rendering types (UnityEngine): Camera, Renderer, Material, Shader, Texture2D, Sprite, Canvas, CanvasGroup, AnimationCurve. Plain: they hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name yields a new shader here, even one that does not exist, whereas Unity's
        /// Shader.Find returns null when no shader by that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { name = shader.name; }
        public Material(Material source) { name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Texture mainTexture { get => props.TryGetValue("_MainTex", out var t) ? t as Texture : null; set => props["_MainTex"] = value; }
        public void SetColor(string n, Color c) => props[n] = c;
        /// An unset color reads white.
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetInt(string n, int i) => props[n] = i;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored in this stub, and the texture has no size, unlike
        /// Unity, which creates a texture of those dimensions.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored in this stub; only the texture is kept, while Unity's
        /// sprite stores both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Renderer : Component
    {
        Material shared;
        [NoClone] bool own;
        /// Like Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (shared != null && !own) { shared = new Material(shared) { name = shared.name + " (Instance)" }; own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        float aspect => (float)Screen.width / Screen.height;

        /// The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Host.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabledField && cam.go.activeInHierarchy && !cam.go.IsAsset && cam.go.tag == "MainCamera") return cam;
                return null;
            }
        }

        // half the view's size at distance z
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var t = transform; var half = Half(p.z);
            float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
            return t.position + t.forward * p.z + t.right * (nx * half.x) + t.up * (ny * half.y);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var t = transform; var d = w - t.position;
            float z = Vector3.Dot(d, t.forward);
            var half = Half(z);
            float nx = half.x != 0f ? Vector3.Dot(d, t.right) / half.x : 0f, ny = half.y != 0f ? Vector3.Dot(d, t.up) / half.y : 0f;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            var near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            var far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        /// <summary>
        /// A key at a time that already has one is inserted next to it in this stub, unlike Unity,
        /// which adds nothing and returns -1.
        /// </summary>
        public int AddKey(float time, float value)
        {
            var l = new List<Keyframe>(keys); int i = 0;
            while (i < l.Count && l[i].time < time) i++;
            l.Insert(i, new Keyframe(time, value)); keys = l.ToArray();
            return i;
        }
        /// Linear between keys (plain), clamped outside them.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return b.time > a.time ? Mathf.LerpUnclamped(a.value, b.value, (t - a.time) / (b.time - a.time)) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
