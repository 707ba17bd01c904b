/*
 * Builds the level properties from the ordered level sequence. Each level maps to the number of
 * frames in all levels before it. The total is the sum of every level's frame count.
 */
using System.Collections.Generic;
using System.Linq;

namespace LevelManagement.PropertyComputers
{
    internal class GameLevelPropertiesCalculator : IGameLevelPropertiesCalculator
    {
        public GameLevelProperties Compute(IEnumerable<Level> levels)
        {
            return new GameLevelProperties
            {
                LevelPKDict = ComputeLevelPKDict(levels),
                TotalFrames = ComputeTotalFrames(levels)
            };
        }

        private Dictionary<Level, int> ComputeLevelPKDict(IEnumerable<Level> levels)
        {
            var levelPKDict = new Dictionary<Level, int>();
            int count = 0;
            foreach (Level l in levels)
            {
                // The offset is taken before adding this level's frames. With levels of 10, 5 and
                // 8 frames, the offsets are 0, 10 and 15 and the total is 23. A repeated level
                // keeps its later offset.
                levelPKDict[l] = count;
                count += l.FrameAssets.GetNumberOFItems();
            }
            return levelPKDict;
        }

        private int ComputeTotalFrames(IEnumerable<Level> levels)
        {
            // This enumerates the levels a second time, so the sequence must be re-enumerable.
            return levels.Select(l => l.FrameAssets.GetNumberOFItems()).Sum();
        }
    }
}
