using System.Collections;
using System.Collections.Generic;
using LevelManagement;
using UnityEngine;

namespace Assets.Scripts.PowerUps.Spawning
{
    /// <summary>
    /// Spawns one random power-up every spawnRate level changes, spawnDelay seconds after the
    /// change.
    /// </summary>
    public class SimpleSpawner : MonoBehaviour
    {
        #region SerializeField

        [Header("Spawn Point")]
        [SerializeField] private Transform spawnPoint;

        [Header("Prefabs")]
        [SerializeField] private List<GameObject> powerUpPrefabs;

        [Header("Parent")]
        [SerializeField] private Transform parent;

        [Header("Spawn Rate (Levels per object)")]
        [SerializeField] [Range(0, 10)] private int spawnRate = 2;

        [Header("Spawn Delay")]
        [SerializeField] private float spawnDelay = 5f;
        #endregion

        #region Private Attributes
        private int levelCounter = 0;
        #endregion

        #region MonoBehaviour Callbacks
        private void Start()
        {
            // Start assumes LevelManager.Instance already exists; OnDestroy checks for null
            // because the manager may be destroyed first.
            LevelManager.Instance.OnLevelChanged += IncrementLevelCounter;
        }

        private void OnDestroy()
        {
            if (LevelManager.Instance != null) LevelManager.Instance.OnLevelChanged -= IncrementLevelCounter;
            // Stops pending spawns so none appears after this spawner is gone.
            StopAllCoroutines();
        }
        #endregion

        #region Spawning
        /// <summary>
        /// Método que será subscrito al evento de LevelManager encargado
        /// de llevar un control de los niveles. Cada vez que se completa un nivel,
        /// se incrementa el contador de niveles.
        /// </summary>
        /// <param name="o">No es utilizado</param>
        /// <param name="level">No es utilizado</param>
        private void IncrementLevelCounter(object o, Level level)
        {
            levelCounter++;
            // With spawnRate 2, spawns happen on the 2nd, 4th, 6th change; a spawnRate of 0
            // spawns nothing.
            if (spawnRate > 0 && levelCounter % spawnRate == 0)
            {
                StartCoroutine(SpawnPowerUpAfterDelay());
            }
        }

        /// <summary>
        /// Coroutine que instancia un power-up aleatorio tras esperar spawnDelay segundos
        /// </summary>
        /// <returns></returns>
        private IEnumerator SpawnPowerUpAfterDelay()
        {
            yield return new WaitForSeconds(spawnDelay);
            // An empty prefab list spawns nothing.
            if (powerUpPrefabs.Count > 0)
            {
                // The int overload of Random.Range excludes the upper bound, so the index stays
                // within the list.
                int randomIndex = Random.Range(0, powerUpPrefabs.Count);
                Instantiate(powerUpPrefabs[randomIndex], spawnPoint.position, Quaternion.identity, parent);
            }
        }
        #endregion
    }
}
