// Stand-in for the Unity engine (UnityEngine): the camera, 2D colliders, meshes, materials, assets
// and animations that the game's scripts use. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    // Orthographic, looking along +z.
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public float aspect = 1f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near and far of the camera's box, normals inward.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 p = camera.transform.position;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(new Vector3(1, 0, 0), w - p.x),
                new Plane(new Vector3(-1, 0, 0), w + p.x),
                new Plane(new Vector3(0, 1, 0), h - p.y),
                new Plane(new Vector3(0, -1, 0), h + p.y),
                new Plane(new Vector3(0, 0, 1), -(p.z + camera.nearClipPlane)),
                new Plane(new Vector3(0, 0, -1), p.z + camera.farClipPlane),
            };
        }

        // False when the box lies wholly outside one plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal, e = bounds.extents;
                float reach = System.Math.Abs(n.x) * e.x + System.Math.Abs(n.y) * e.y + System.Math.Abs(n.z) * e.z;
                if (Vector3.Dot(n, bounds.center) + plane.distance + reach < 0) return false;
            }
            return true;
        }
    }

    public class Collider2D : Component
    {
    }

    // The radius grows with the largest axis of the object's world scale.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;

        public void MarkDynamic()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        [System.NonSerialized]
        Material m_material;

        // Each renderer makes its own material on first use.
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    // The host adds the clips; Play only records which one plays.
    public class Animation : Component
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        string m_playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip clip;
            return m_clips.TryGetValue(name, out clip) ? clip : null;
        }

        public bool Play(string animation, PlayMode mode)
        {
            m_playing = animation;
            return m_clips.ContainsKey(animation);
        }

        public bool IsPlaying(string name)
        {
            return m_playing == name;
        }
    }
}
