/*
 * When RefreshUI is called, reads the counter's distance, divides it by 1000 and writes it as
 * "Total Distance: X km" with three decimals.
 */
using LevelManagement.DistanceCounters;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class BaseEndgamePanelTexts : MonoBehaviour
    {
        [Header("Controllers")]
        [SerializeField] private BaseDistanceCounterController distanceCalculatorController;

        [Header("UI Elements")]
        [SerializeField] private TextMeshProUGUI distanceText;
        
        public virtual void RefreshUI()
        {
            float dist = distanceCalculatorController.Distance / 1000f;
            distanceText.text = string.Format("Total Distance: {0:F3} km", dist);
        }
    }
}
