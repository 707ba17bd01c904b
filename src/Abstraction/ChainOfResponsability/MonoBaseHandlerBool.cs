/*
 * Base for chain-of-responsibility links that pass a bool along.
 */
namespace Abstraction.ChainOfResponsability
{
    public abstract class MonoBaseHandlerBool : MonoBaseHandler<bool>
    {
    }
}
