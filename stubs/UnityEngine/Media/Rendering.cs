// Engine stand-in: textures and sprites (pixels are not decoded, a PNG's size is read) and Gizmos; nothing is drawn.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // A texture asset from a bundle entry: PNG data gives its size, anything else a 1x1 placeholder.
        internal Texture2D(string name, byte[] data) : this(1, 1)
        {
            this.name = name;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
                height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            }
        }
    }

    public class Sprite : Object
    {
        private List<Vector2[]> physicsShapes = new();

        public Texture2D texture { get; private set; }

        // A sprite over the whole texture at 100 pixels per unit; its default physics shape is its
        // outline rectangle, centred on the pivot.
        public static Sprite Create(Texture2D texture)
        {
            float w = texture.width / 200f, h = texture.height / 200f;
            var sprite = new Sprite { texture = texture, name = texture.name };
            sprite.physicsShapes.Add(new[] { new Vector2(-w, -h), new Vector2(w, -h), new Vector2(w, h), new Vector2(-w, h) });
            return sprite;
        }

        internal static Sprite FromBytes(string name, byte[] data) => Create(new Texture2D(name, data));

        public int GetPhysicsShapeCount() => physicsShapes.Count;

        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            physicsShape.Clear();
            physicsShape.AddRange(physicsShapes[shapeIdx]);
            return physicsShape.Count;
        }

        public void OverridePhysicsShape(IList<Vector2[]> shapes) => physicsShapes = new List<Vector2[]>(shapes);
    }

    // Editor drawing: kept as values only.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
