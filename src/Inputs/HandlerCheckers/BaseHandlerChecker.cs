using UnityEngine;

namespace Inputs.HandlerCheckers
{
    /// <summary>
    /// Put beside an InputManager; input is handled only while every checker on the object allows it.
    /// </summary>
    public abstract class BaseHandlerChecker : MonoBehaviour
    {
        public abstract bool CanHandle();
    }
}
