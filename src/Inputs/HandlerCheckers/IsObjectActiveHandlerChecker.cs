namespace Inputs.HandlerCheckers
{
    /// <summary>
    /// Lets input through only while its object is active, so a panel closed by one action takes
    /// no further input.
    /// </summary>
    public class IsObjectActiveHandlerChecker : BaseHandlerChecker
    {
        public override bool CanHandle()
        {
            return gameObject.activeInHierarchy;
        }
    }
}
