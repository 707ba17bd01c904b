/*
 * Persistent singleton that plays its AudioSource while the component is enabled and stops it
 * while the component is disabled. The first instance survives scene loads. Any later instance
 * logs a warning and disables itself.
 */
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public class AudioManager : MonoBehaviour
    {
        [SerializeField] private AudioSource audioSource;

        public static AudioManager Instance { get; private set; }

        private void OnValidate()
        {
            // In the editor, an empty reference is filled from the children.
            if (audioSource == null) audioSource = GetComponentInChildren<AudioSource>();
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Debug.LogWarning(name + " - More than one instance of AudioSource has been initialized");
                enabled = false;
            }
        }

        private void OnEnable()
        {
            // Playback follows the enabled flag, so toggling the component restarts the clip from
            // the start.
            audioSource.Play();
        }

        private void OnDisable()
        {
            audioSource.Stop();
        }
    }
}
