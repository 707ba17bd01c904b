/*
 * Shows health as a row of icons. Start clears the parent's children, creates one icon per
 * starting health point, and subscribes a refresh to OnDamaged and OnHealed. Each refresh
 * activates the first health icons, hides the rest, and spawns a lost-health effect at the start
 * point when health has dropped since the previous refresh.
 */
using System;
using Player.Lifetime;
using UnityEngine;

namespace UIElements.Runner_Scene.HealthGUI
{
    public class HealthCounter : MonoBehaviour
    {
        [SerializeField] private BaseDamageable damageable;
        [SerializeField] private Transform parent;
        [SerializeField] private GameObject iconPrefab;
        [SerializeField] private Transform lostHealthObjectStartPoint;
        [SerializeField] private GameObject lostHealthObject;
        
        private GameObject[] icons;
        private EventHandler<int> healthChangedHandler;
        /// <summary>
        /// Starts at -1, below any non-negative health, so the first SetUI never plays the loss
        /// effect.
        /// </summary>
        private int LastHealth { get; set; } = -1;
        
        private void Start()
        {
            CreateIcons();
            SetUI();
            healthChangedHandler = (object sender, int args) => SetUI();
            damageable.OnDamaged += healthChangedHandler;
            damageable.OnHealed += healthChangedHandler;
        }
        
        private void OnDestroy()
        {
            damageable.OnDamaged -= healthChangedHandler;
            damageable.OnHealed -= healthChangedHandler;
        }

        private void CreateIcons()
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Destroy(parent.GetChild(i).gameObject);
            }

            // The icon count is fixed from health at Start, so healing above that value shows no
            // extra icons.
            int nIcons = damageable.Health;
            icons = new GameObject[nIcons];
            for (int i = 0; i < nIcons; i++)
            {
                icons[i] = Instantiate(iconPrefab, parent);
            }
        }

        private void SetUI()
        {
            int health = damageable.Health;
            if (LastHealth > health) { DisplayHealthLostAnimation(); }
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].SetActive(i < health);
            }
            LastHealth = health;
        }

        private void DisplayHealthLostAnimation()
        {
            Instantiate(lostHealthObject, lostHealthObjectStartPoint);
        }
    }
}
