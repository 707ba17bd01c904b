namespace Ranking{
    /// <summary>
    /// A ranking row whose position is given after it is read.
    /// </summary>
    public interface IRankeable{
        int Rank { get; set; }
    }
}
