/*
 * Works out game level properties from a set of levels.
 */
using System.Collections.Generic;

namespace LevelManagement.PropertyComputers
{
    internal interface IGameLevelPropertiesCalculator
    {
        GameLevelProperties Compute(IEnumerable<Level> levels);
    }
}
