// Stand-in for Unity's rendering (Camera, renderers, particles, render textures, Graphics, Gizmos, GUI): plain; nothing is drawn, components hold their data, the camera projects plainly onto Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum RenderTextureReadWrite { Default }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Nothing is rendered here, unlike Unity, where Render draws the camera's view at once.
        /// </summary>
        public void Render() { }

        // Half the view's height and width at the given depth.
        Vector2 HalfSize(float depth)
        {
            float h = orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * Screen.width / Screen.height, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(v.z);
            return new Vector3(0.5f + v.x / (2f * half.x), 0.5f + v.y / (2f * half.y), v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // position.z is the depth in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfSize(position.z);
            Vector3 v = new Vector3((position.x / Screen.width - 0.5f) * 2f * half.x, (position.y / Screen.height - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, orthographic ? 0f : 0.0001f));
            return new Ray(origin, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - origin);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material(); // Unity's default material
        public string sortingLayerName = "Default";
        public int sortingOrder;
        bool ownMaterial;

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }

        // A sprite renderer covers its sprite, placed and scaled by the transform; other renderers have no extent.
        public Bounds bounds
        {
            get
            {
                Sprite s = (this as SpriteRenderer)?.sprite;
                return s == null ? new Bounds(transform.position, Vector3.zero)
                    : new Bounds(transform.TransformPoint(s.bounds.center), Vector3.Scale(s.bounds.size, transform.lossyScale));
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
        }

        public MainModule main = new MainModule { duration = 5f };

        /// <summary>
        /// Emit creates no particles in this stub, unlike Unity, which spawns one particle with the
        /// given position, velocity, size, lifetime and color.
        /// </summary>
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) { }
    }

    public class EllipsoidParticleEmitter : Component
    {
        public float minSize = 0.1f;
        public float maxSize = 0.1f;
        public bool emit = true;
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit only logs in this stub and leaves dest unchanged, unlike Unity, which draws source
        /// into dest through the material.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { Debug.Log("Graphics.Blit: not drawn"); }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Ray r) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// Always false in this stub, unlike Unity, where Button returns true on the frame the
        /// button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}
