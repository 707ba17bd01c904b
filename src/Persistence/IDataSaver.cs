namespace Persistence
{
    /// <summary>
    /// Keeps one value; Load returns false when none is stored.
    /// </summary>
    public interface IDataSaver<T>
    {
        bool Load(out T data);
        void Save(T data);
        void Delete();
    }
}
