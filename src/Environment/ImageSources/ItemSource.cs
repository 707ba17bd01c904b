/*
 * Gives items by index, from zero to GetNumberOFItems minus one.
 */
using UnityEngine;

namespace Environment.ImageSources
{
    public abstract class ItemSource<T> : ScriptableObject
    {
        public abstract int GetNumberOFItems();

        public abstract T GetItem(int index);
    }
}
