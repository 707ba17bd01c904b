using UnityEngine;

namespace AssetBundleControl.GameBehaviour.GeneralDebug
{
    public class DebugSettings : MonoBehaviour
    {
        [Header("Asset bundles")]
        [SerializeField] private bool assetBundleLoadVerbose;

        private static DebugSettings instance;

        /// <summary>
        /// Without one in the scene, an object with the default settings is made.
        /// </summary>
        public static DebugSettings Instance =>
            instance != null ? instance : new GameObject("--debug settings--").AddComponent<DebugSettings>();

        public bool AssetBundleLoadVerbose => assetBundleLoadVerbose;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }
    }
}
