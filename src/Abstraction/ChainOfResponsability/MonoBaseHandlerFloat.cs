/*
 * Base for chain-of-responsibility links that pass a float along.
 */
namespace Abstraction.ChainOfResponsability
{
    public abstract class MonoBaseHandlerFloat : MonoBaseHandler<float>
    {
    }
}
