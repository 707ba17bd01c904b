/*
 * Removes debug-only objects from release players. In Start, outside the editor and outside
 * development builds, it destroys or deactivates its GameObject depending on
 * destroyIfNotDebugging.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace ProjectDebug{
    public class DebugElement : MonoBehaviour{
        [SerializeField] 
        [Header("If True, then it will be destroyed on Start, else it will be just disabled")]
        private bool destroyIfNotDebugging = true;

        void Start(){
            if(!Application.isEditor && !Debug.isDebugBuild){
                if(destroyIfNotDebugging){
                    Destroy(gameObject);
                    return;
                }
                
                gameObject.SetActive(false);
            }
        }   
    }
}
