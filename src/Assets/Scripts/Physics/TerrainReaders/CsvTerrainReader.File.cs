using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Physics.TerrainReaders
{
    public partial class CsvTerrainReader
    {
        /// <summary>
        /// File form: a header line, then one row per time "time,z1,z2,z3,z4", comma separated,
        /// numbers with a decimal point (invariant culture). Blank lines are skipped.
        /// </summary>
        private static List<CsvEntry> ReadProfilePointsFromFile(string filepath)
        {
            return File.ReadLines(filepath).Skip(1)
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .Select(line => line.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .Select(v => new CsvEntry { Time = v[0], Z1 = v[1], Z2 = v[2], Z3 = v[3], Z4 = v[4] })
                .ToList();
        }
    }
}
