// Engine stand-in: the Visual Scripting package's empty event argument.
namespace Unity.VisualScripting
{
    public struct EmptyEventArgs { }
}
