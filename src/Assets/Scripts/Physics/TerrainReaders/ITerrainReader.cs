namespace Assets.Scripts.Physics.TerrainReaders
{
    public interface ITerrainReader
    {
        /// <summary>
        /// The four terrain heights at the given time.
        /// </summary>
        float[] GetTerrainPoints(float time);
    }
}
