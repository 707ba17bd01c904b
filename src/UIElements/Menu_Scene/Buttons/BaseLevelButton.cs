/*
 * Base for menu buttons tied to one Level. Awake makes the button interactable, and Start checks
 * for a LevelManager instance and then passes the serialized level to the virtual SetButton hook.
 * PlayLevel asks LevelManager to load that level. Subclasses change how the button looks by
 * overriding SetButton and SetAsReady.
 */
using LevelManagement;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Buttons
{
    public class BaseLevelButton : MonoBehaviour
    {
        [Header("Level")]
        [SerializeField] private Level level;
        [Header("UI Components")]
        [SerializeField] private Button button;
        
        public Level Level { get => level; protected set => level = value; }

        protected virtual void OnValidate()
        {
            if(level == null )
            {
                Debug.LogError("No Level found in BaseLevelButton: " + name);
            }
        }

        private void Awake()
        {
            SetAsReady(true);
        }

        protected virtual void Start()
        {
            if (LevelManager.Instance == null)
            {
                Debug.LogError("No instance of LevelManager found in SimpleLevelButtonWithText. Disabling component.");
                enabled = false;
            }

            SetButton(level);
        }

        /// <summary>
        /// Empty hook that Start calls once with the serialized level, so subclasses can show level
        /// data.
        /// </summary>
        protected virtual void SetButton(Level level) { }

        public virtual void SetAsReady(bool val)
        {
            button.interactable = val;
        }
        
        public void PlayLevel()
        {
            LevelManager.Instance.GoToLevel(level);
        }
    }
}
