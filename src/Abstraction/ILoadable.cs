using System;

namespace Abstraction
{
    /// <summary>
    /// A manager that reports when it is ready.
    /// </summary>
    public interface ILoadable
    {
        bool IsLoaded { get; }
        event EventHandler OnLoaded;
    }
}
