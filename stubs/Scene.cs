// Stand-in for the Unity engine (not Unity itself): rendering, the camera, 2D colliders and scene
// loading, as far as the game's scripts use them. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Sprite sprite { get; set; }
    }

    /// <summary>Screen and world are the same plane.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool OverlapPoint(Vector2 point);
    }

    /// <summary>A box of size around the object's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override bool OverlapPoint(Vector2 point)
        {
            Vector3 p = transform.position;
            return System.Math.Abs(point.x - p.x) <= size.x / 2 && System.Math.Abs(point.y - p.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        /// <summary>Only a zero direction is cast: it hits the first enabled collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D hit = Engine.ActiveObjects().SelectMany(go => go.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.OverlapPoint(origin));
            return new RaycastHit2D { collider = hit };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>At the next frame every object not kept by DontDestroyOnLoad goes, and the scene is built.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
