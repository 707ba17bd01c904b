using UnityEngine;

namespace Assets.Scripts.Audio.Effects
{
    public class AudioEffectsManager : MonoBehaviour
    {
        [Header("Audio Source")]
        [SerializeField] private AudioSource effectsAudioSource;

        [Header("Volume Settings")]
        [SerializeField, Range(0f, 1f)]
        [Tooltip("Volumen global para todos los efectos de sonido")]
        private float globalEffectsVolume = 1f;

        public static AudioEffectsManager Instance { get; private set; }

        private void OnValidate()
        {
            if (effectsAudioSource == null)
            {
                effectsAudioSource = GetComponentInChildren<AudioSource>();
            }
        }

        private void Awake()
        {
            // The singleton is set up before the audio source, so a duplicate is queued for
            // destruction first; the source it may still create goes with it.
            InitializeSingleton();
            InitializeAudioSource();
        }

        private void InitializeSingleton()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Debug.LogWarning($"{name} - Ya existe una instancia de AudioEffectsManager. Destruyendo duplicado.");
                // Destroy runs at the end of the frame, so the rest of Awake still runs on the
                // duplicate.
                Destroy(gameObject);
            }
        }

        private void InitializeAudioSource()
        {
            // Creates a source when none is assigned, so playback works without setup in the
            // scene.
            if (effectsAudioSource == null)
            {
                GameObject audioSourceObject = new GameObject("EffectsAudioSource");
                audioSourceObject.transform.SetParent(transform);
                effectsAudioSource = audioSourceObject.AddComponent<AudioSource>();
                effectsAudioSource.playOnAwake = false;
                effectsAudioSource.loop = false;
            }
        }

        /// <summary>
        /// Reproduce un efecto de sonido aplicando el volumen global de efectos
        /// </summary>
        /// <param name="clip">Clip de audio a reproducir</param>
        /// <param name="volume">Volumen multiplicador adicional (por defecto 1)</param>
        public void PlaySoundEffect(AudioClip clip, float volume = 1f)
        {
            if (clip == null)
            {
                Debug.LogWarning("AudioEffectsManager: Intento de reproducir un clip nulo");
                return;
            }

            if (effectsAudioSource == null)
            {
                Debug.LogError("AudioEffectsManager: AudioSource de efectos no está inicializado");
                return;
            }

            // Calcular el volumen final: multiplicador adicional por el volumen global de efectos
            float finalVolume = Mathf.Clamp01(volume) * globalEffectsVolume;
            
            // Solo reproducir si el volumen es mayor a 0
            if (finalVolume > 0f)
            {
                // PlayOneShot lets effects overlap on one source without cutting each other off.
                effectsAudioSource.PlayOneShot(clip, finalVolume);
            }
        }

        /// <summary>
        /// Establece el volumen global de todos los efectos de sonido
        /// </summary>
        /// <param name="volume">Nuevo volumen (0-1)</param>
        public void SetGlobalEffectsVolume(float volume)
        {
            globalEffectsVolume = Mathf.Clamp01(volume);
        }

        /// <summary>
        /// Obtiene el volumen global actual de efectos
        /// </summary>
        /// <returns>Volumen actual (0-1)</returns>
        public float GetGlobalEffectsVolume()
        {
            return globalEffectsVolume;
        }
    }
}
