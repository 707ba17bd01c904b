/*
 * Provides one persistent MonoBehaviour for starting coroutines. The first instance becomes
 * Instance and survives scene loads; later instances disable themselves.
 */
using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    public class AuxAssetLoader : MonoBehaviour
    {
        public static AuxAssetLoader Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null) 
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            } 
            else 
            {
                enabled = false;
            }
        }
    }
}
