/*
 * Checks ground physics helpers on a reset engine host: curve colliders built from point
 * transforms and eased toward new targets, a polygon collider refreshed from a sprite's physics
 * shape, a center-of-mass tuner, and a CSV terrain reader that interpolates by time. Points turns
 * flat x,y pairs into transforms that the collider tests move and read.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Physics.TerrainReaders;
using Physics.Colliders;
using Physics.Gravity;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

namespace Tests.Player
{
    public class GroundTests
    {
        public GroundTests() => Reset();

        /// <summary>
        /// Values are read as x then y pairs; an odd trailing value is dropped by the integer
        /// division.
        /// </summary>
        private static Transform[] Points(params float[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i =>
        {
            var t = new GameObject("point").transform;
            t.position = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
            return t;
        }).ToArray();

        [Fact]
        public void CurveCollidersFollowTheirPoints()
        {
            var ground = new GameObject("ground");
            var edge = ground.AddComponent<EdgeCollider2D>();
            // Three points make two curves that meet at (4,0).
            var points = Points(0, 0, 4, 0, 4, 4);
            var curve = ground.Add<StaticCurveGroundCollider>(("points", points), ("edgeCollider", edge));
            var moving = ground.Add<MovingCurveGroundCollider>(("curveCollider", curve),
                ("targetPoints", Points(0, 0, 4, 0, 4, 4)), ("softness", 2f));
            Step();
            Assert.Equal(9, edge.points.Length); // 5 per curve, the shared end once
            // Index 2 is the middle of the first curve, at (2,0), and index 6 is the middle of the
            // second, at (4,2).
            Assert.True(edge.points[2] == new Vector2(2, 0) && edge.points[6] == new Vector2(4, 2));

            // Only the last target moves, from a y of 4 to 8.
            moving.SetTargets(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 8, 0) });
            Step();
            // The existing gap is 4 units, so 4 plus 2/60 of 4 is about 4.133.
            Assert.InRange(edge.points[8].y, 4.13f, 4.14f); // 2/60 of the way
            Step(200);
            // After 200 more steps the point has nearly reached 8, and the collider's last point
            // matches it exactly.
            Assert.InRange(points[2].position.y, 7.9f, 8f);
            Assert.Equal(points[2].position.y, edge.points[8].y);
        }

        [Fact]
        public void SpriteColliderAndCenterOfMassFollowTheirSources()
        {
            var polygon = new GameObject("rock").AddComponent<PolygonCollider2D>();
            var updater = polygon.gameObject.Add<SpriteUpdatedCollider>(("polygonCollider", polygon));
            var sprite = Sprite.Create(new Texture2D(100, 100));
            sprite.OverridePhysicsShape(new[]
            {
                new[] { new Vector2(0, 0), new Vector2(1, .01f), new Vector2(2, 0), new Vector2(2, 2) },
                new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1) }
            });
            Step();
            // The collider changes only on the step after UpdatePolygonCollider, going from one
            // path to the sprite's two.
            updater.UpdatePolygonCollider(sprite);
            Assert.Equal(1, polygon.pathCount);
            Step();
            Assert.Equal(2, polygon.pathCount);
            Assert.Equal(3, polygon.GetPath(0).Length); // the point within tolerance is dropped
            Assert.Equal(3, polygon.GetPath(1).Length);

            var body = new GameObject("cart").AddComponent<Rigidbody2D>();
            var marker = new GameObject("marker").transform;
            marker.SetParent(body.transform);
            marker.localPosition = new Vector3(.5f, -1, 0);
            // The tuner copies the marker's local position into the body's center of mass.
            body.gameObject.Add<CenterOfMassTuner>(("rb", body), ("centerOfMassMarker", marker));
            Step();
            Assert.True(body.centerOfMass == new Vector2(.5f, -1));
        }

        [Fact]
        public void CsvTerrainInterpolatesAndClampsOutsideTheFile()
        {
            var file = Path.Combine(PersistentDataPath, "profile.csv");
            // The rows are out of time order (times 3, 1, 2) and end with a blank line.
            File.WriteAllLines(file, new[] { "time,z1,z2,z3,z4", "3,0,0,0,8", "1,4,4,4,4", "2,9,9,9,9", "" });
            var reader = CsvTerrainReader.InitFromFile(file);
            // At 1.5, halfway between times 1 and 2, each value is (4+9)/2 = 6.5.
            Assert.Equal(new[] { 6.5f, 6.5f, 6.5f, 6.5f }, reader.GetTerrainPoints(1.5f));
            Assert.Equal(new[] { 9f, 9, 9, 9 }, reader.GetTerrainPoints(2));
            // Times before the earliest row clamp to the time 1 values, and times after the latest
            // clamp to the time 3 values.
            Assert.Equal(new[] { 4f, 4, 4, 4 }, reader.GetTerrainPoints(-2));
            Assert.Equal(new[] { 0f, 0, 0, 8 }, reader.GetTerrainPoints(9));
        }
    }
}
