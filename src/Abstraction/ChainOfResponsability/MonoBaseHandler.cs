using System.Linq;
using UnityEngine;

namespace Abstraction.ChainOfResponsability
{
    /// <summary>
    /// Link of a chain of responsibility: Execute hands the value on to the next handlers.
    /// </summary>
    public abstract class MonoBaseHandler<T> : MonoBehaviour
    {
        [Header("Next handlers")]
        [SerializeField] private MonoBaseHandler<T>[] nextHandlers;

        protected virtual void Start()
        {
            // Without links set in the scene, the handlers on the direct children come next.
            if (nextHandlers == null || nextHandlers.Length == 0)
            {
                nextHandlers = GetComponentsInChildren<MonoBaseHandler<T>>()
                    .Where(handler => handler.transform.parent == transform)
                    .ToArray();
            }
        }

        public virtual void Execute(T value)
        {
            foreach (var handler in nextHandlers)
            {
                handler.Execute(value);
            }
        }
    }
}
