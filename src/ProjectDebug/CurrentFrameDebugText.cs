/*
 * Shows, as a debug label, the background name of each frame that the image transitioner reports.
 * It subscribes to the transitioner while enabled and unsubscribes when disabled, and does nothing
 * if no transitioner is assigned.
 */
using Environment.ImageSources;
using Environment.ImageTransitioners;
using TMPro;
using UnityEngine;

namespace ProjectDebug{
    public class CurrentFrameDebugText : MonoBehaviour {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private ImageTransitionerController imageTransitioner;
        
        void OnEnable() {
            if(imageTransitioner != null) {
                imageTransitioner.OnFrameUpdated += OnFrameUpdated;
            }
        }

        void OnDisable() {
            if(imageTransitioner != null) {
                imageTransitioner.OnFrameUpdated -= OnFrameUpdated;
            }   
        }
        
        void OnFrameUpdated(object sender, Frame e) {
            // The Frame passed in must have a non-null Background, because its name is read
            // directly.
            var str = "Frame: " + e.Background.name;
            text.SetText(str);
        }
    }
}
