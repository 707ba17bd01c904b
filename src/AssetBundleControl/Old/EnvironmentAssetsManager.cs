/*
 * Keeps one persistent instance that exposes three inspector-assigned item sources, named
 * background, alpha and physics, through read-only properties and the static Instance. The first
 * two hold textures and the third holds sprites.
 */
using Abstraction;
using Environment.ImageSources;
using System;
using UnityEngine;

namespace AssetBundleControl.Old
{
    public class EnvironmentAssetsManager : MonoBehaviour, ILoadable
    {
        [SerializeField] private ItemSource<UnityEngine.Texture2D> backgroundSource;
        [SerializeField] private ItemSource<UnityEngine.Texture2D> alphaSource;
        [SerializeField] private ItemSource<Sprite> physicsSource;

        public static EnvironmentAssetsManager Instance { get; private set; }
        public ItemSource<UnityEngine.Texture2D> BackgroundSource => backgroundSource;
        public ItemSource<UnityEngine.Texture2D> AlphaSource => alphaSource;
        public ItemSource<Sprite> PhysicsSource => physicsSource;
        public bool IsLoaded { get; private set; }

        public event EventHandler OnLoaded;

        private void Awake()
        {
            // The first instance is kept across scene loads. A later one logs a warning and
            // destroys its whole GameObject, not only this component.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Debug.LogWarning("Ya hay una instancia de EnvironmentAssetsManager");
                Destroy(gameObject);
            }
        }
    }
}
