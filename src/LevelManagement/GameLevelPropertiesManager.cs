/*
 * Keeps one persistent instance that computes frame totals and per-level offsets for every level
 * in LevelManager. It does this each time the asset download manager reports a successful
 * download, and then exposes the result. GameLevelProperties stays null until the first successful
 * result arrives.
 */
using AssetBundleControl.LocalDownloads;
using UnityEngine;
using UnityEngine.Events;

namespace LevelManagement
{
    class GameLevelPropertiesManager : MonoBehaviour
    {
        public static GameLevelPropertiesManager Instance { get; private set; }
        
        public GameLevelProperties GameLevelProperties { get; private set; }


        private void Awake()
        {
            // The first instance survives scene loads, and any later duplicate destroys its whole
            // GameObject.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Debug.LogWarning("Ya hay una instancia de GameLevelPropertiesManager");
                Destroy(gameObject);
            }

        }

        private void Start()
        {
            // Without the download manager, no properties are ever computed.
            if (AssetDownloadManager.Instance == null)
            {
                Debug.LogError(name + " - Not found an instance of AssetDownloadManager");
                return;
            }
            // Each true result recomputes the properties, and a false result leaves the previous
            // ones untouched.
            AssetDownloadManager.Instance.OnDownloadResult += (_, result) =>
                    {
                        if (result)
                        {
                    ComputeProperties();
                }
            };
        }

        private void ComputeProperties()
        {
            var calculator = new PropertyComputers.GameLevelPropertiesCalculator();
            var levels = LevelManager.Instance.Levels;
            GameLevelProperties = calculator.Compute(levels);
        }
    }
}
