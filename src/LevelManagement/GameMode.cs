/*
 * The game modes, with None as the first and default value.
 */
namespace LevelManagement
{
    public enum GameMode
    {
        None,
        Discovery,
        Competition
    }
}
