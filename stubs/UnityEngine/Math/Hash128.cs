// Engine stand-in: Hash128 (128-bit hash written as 32 hex digits) and LayerMask with a fixed layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Equal when both halves are (value equality of the struct).
    public struct Hash128
    {
        private ulong hi, lo;

        public static Hash128 Parse(string hex)
        {
            hex = (hex ?? "").PadRight(32, '0');
            return new Hash128 { hi = Convert.ToUInt64(hex[..16], 16), lo = Convert.ToUInt64(hex.Substring(16, 16), 16) };
        }

        public override string ToString() => $"{hi:x16}{lo:x16}";
    }

    public struct LayerMask
    {
        // The project's layers; unknown names give -1 as in the engine.
        private static readonly Dictionary<string, int> Layers = new()
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
            ["Player"] = 6, ["Ground"] = 7, ["Enemy"] = 8, ["PowerUp"] = 9,
        };

        public int value;

        public static int NameToLayer(string name) => Layers.TryGetValue(name, out var l) ? l : -1;

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var n in names)
                if (NameToLayer(n) is var l && l >= 0) mask |= 1 << l;
            return mask;
        }

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new() { value = v };
    }
}
