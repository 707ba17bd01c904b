/*
 * An asset describing one level: an index, a display name and the asset-bundle source its frames
 * come from. All three are set in the inspector and only read at runtime.
 */
using Environment.ImageSources;
using UnityEngine;

namespace LevelManagement
{
    [CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/Level")]
    public class Level : ScriptableObject
    {
        [Header("Basic info")]
        [SerializeField] private int levelIndex;

        [Header("Level name")]
        [SerializeField] private string levelName;

        [Header("Frame Assets")]
        [SerializeField] private AssetBundleFrameSource frameAssets;

        public int LevelIndex => levelIndex;
        public string LevelName => levelName;
        public AssetBundleFrameSource FrameAssets => frameAssets;
    }
}
