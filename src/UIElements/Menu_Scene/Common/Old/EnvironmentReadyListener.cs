/*
 * Invokes inspector-assigned UnityEvents once environment assets are loaded. If
 * EnvironmentAssetsManager already reports IsLoaded, Start invokes them at once; otherwise Start
 * subscribes to OnLoaded, and OnDestroy removes that subscription. Because the Obsolete attribute
 * sets error to true, any code that references this class fails to compile.
 */
using System;
using AssetBundleControl.Old;
using UnityEngine;
using UnityEngine.Events;

namespace UIElements.Menu_Scene.Common.Old
{
    [Obsolete("Use FrameAssetManager", true)]
    public class EnvironmentReadyListener : MonoBehaviour
    {
        [Header("Actions")]
        [SerializeField] private OnEnvironmentReady onEnvironmentReadyEvents;

        private void Start()
        {
            print(gameObject.name);
            if (EnvironmentAssetsManager.Instance.IsLoaded)
            {
                LaunchEvents();   
            }
            else
            {
                EnvironmentAssetsManager.Instance.OnLoaded += OnEnvironmentLoaded;
            }
        }

        private void OnDestroy()
        {
            if (EnvironmentAssetsManager.Instance != null) EnvironmentAssetsManager.Instance.OnLoaded -= OnEnvironmentLoaded;
        }

        private void OnEnvironmentLoaded(object e, EventArgs args) => LaunchEvents();

        private void LaunchEvents()
        {
            onEnvironmentReadyEvents?.Invoke();
        }

        /// <summary>
        /// A serializable subclass, so the parameterless UnityEvent can be edited in the inspector.
        /// </summary>
        [Serializable]
        public class OnEnvironmentReady : UnityEvent
        {
        }
    }
}
