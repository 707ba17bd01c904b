/*
 * Shows the counter's distance as a kilometre marker. While enabled, it listens to
 * OnDistanceUpdated; each update divides the distance by 1000 and writes "PK+" followed by the
 * value with three decimals in Spanish number format.
 */
using System;
using Assets.Scripts.LevelManagement.DistanceCounters;
using LevelManagement.DistanceCounters;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.DistanceTexts
{
    public class BaseDistanceText : MonoBehaviour
    {
        [SerializeField] private BaseDistanceCounterController distanceCounter;
        [SerializeField] private TextMeshProUGUI text;

        private EventHandler<float> distanceUpdatedHandler;

        private void OnEnable()
        {
            // The handler is kept in a field so OnDisable can remove the same delegate instance it
            // added.
            distanceUpdatedHandler = (object sender, float dist) => UpdateUI(dist);
            distanceCounter.OnDistanceUpdated += distanceUpdatedHandler;
        }

        private void OnDisable()
        {
            distanceCounter.OnDistanceUpdated -= distanceUpdatedHandler;
        }

        protected virtual void UpdateUI(float distance)
        {
            float inKm = distance / 1000;
            // es-ES uses a comma as the decimal separator, so a distance of 1500 shows as
            // "PK+1,500".
            string value = inKm.ToString("F3", System.Globalization.CultureInfo.CreateSpecificCulture("es-ES"));
            text.text = "PK+" + value;
        }
    }
}
