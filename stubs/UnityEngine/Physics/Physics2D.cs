// Engine stand-in: 2D physics components; values are kept, nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public Vector2 centerOfMass { get; set; }

        // An impulse changes the velocity at once; a force acts over this frame.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] pointsValue = { new Vector2(-.5f, 0), new Vector2(.5f, 0) };

        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set => pointsValue = (Vector2[])value.Clone(); }

        public bool SetPoints(List<Vector2> list)
        {
            if (list.Count < 2) return false;
            pointsValue = list.ToArray();
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> paths = new() { new[] { new Vector2(-.5f, -.5f), new Vector2(.5f, -.5f), new Vector2(.5f, .5f), new Vector2(-.5f, .5f) } };

        // Growing adds empty paths, shrinking drops the last ones.
        public int pathCount
        {
            get => paths.Count;
            set
            {
                while (paths.Count < value) paths.Add(System.Array.Empty<Vector2>());
                if (paths.Count > value) paths.RemoveRange(value, paths.Count - value);
            }
        }

        public void SetPath(int index, List<Vector2> points) => paths[index] = points.ToArray();
        public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();
    }

    // What OnCollisionEnter2D receives; the host builds one for the other object's collider.
    public class Collision2D
    {
        public Collision2D(Collider2D collider) => this.collider = collider;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
