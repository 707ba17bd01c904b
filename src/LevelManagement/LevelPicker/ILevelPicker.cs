namespace LevelManagement.LevelPicker
{
    /// <summary>
    /// Chooses the level that follows; null when play ends.
    /// </summary>
    public interface ILevelPicker
    {
        Level GetNextLevel();
    }
}
