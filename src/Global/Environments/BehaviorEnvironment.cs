namespace Global.Environments
{
    /// <summary>
    /// How the player reaches the UI: touching it or pointing at it.
    /// </summary>
    public enum BehaviorEnvironment
    {
        Touchable,
        Pointable
    }
}
