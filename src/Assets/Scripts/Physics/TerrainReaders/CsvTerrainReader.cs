/*
 * Terrain profile sampled by time. Rows holding a time and four heights are kept sorted by time,
 * and a query returns the four values for any time. InitFromFile reads the rows, records the
 * smallest and largest time, and builds the sorted set through the private constructor.
 * GetTerrainPoints clamps a query outside that range to the first or last row. Inside the range,
 * it blends the two rows around the query time linearly.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Physics.TerrainReaders
{
    public partial class CsvTerrainReader : ITerrainReader
    {
        #region Private Properties and Fields
        /// <summary>
        /// Rows are ordered by the time comparer. Rows with equal times compare as equal, so a
        /// later row whose time is already present is dropped from the set.
        /// </summary>
        private readonly SortedSet<CsvEntry> csvEntries;
        private readonly float minTime;
        private readonly float maxTime;

        private class CsvEntry
        {
            public float Time { get; set; }
            public float Z1 { get; set; }
            public float Z2 { get; set; }
            public float Z3 { get; set; }
            public float Z4 { get; set; }
        }

        /// <summary>
        /// Compares Time only, so it defines both the sort order and which rows count as the same.
        /// </summary>
        private class CsvEntryTimeComparer : IComparer<CsvEntry>
        {
            public int Compare(CsvEntry x, CsvEntry y)
            {
                if (x.Time > y.Time) { return 1; }
                else if (x.Time < y.Time) { return -1; }
                else { return 0; }
            }
        }
        #endregion

        #region Constructors
        private CsvTerrainReader(SortedSet<CsvEntry> csvEntries, float minTime, float maxTime)
        {
            this.csvEntries = csvEntries;
            this.minTime = minTime;
            this.maxTime = maxTime;
        }
        #endregion

        #region Static Methods
        public static CsvTerrainReader InitFromFile(string filepath)
        {
            // Primero se lee el archivo como una lista y se calculan el tiempo mínimo y máximo
            List<CsvEntry> list = ReadProfilePointsFromFile(filepath);
            // Min and Max throw on an empty list, so a file with no rows fails here.
            float minTime = list.Min(t => t.Time);
            float maxTime = list.Max(t => t.Time);

            // Se ordena la lista en un SortedSet para recuperar información eficientemente
            CsvEntryTimeComparer comparer = new CsvEntryTimeComparer();
            SortedSet<CsvEntry> sortedSet = new SortedSet<CsvEntry>(list, comparer);

            return new CsvTerrainReader(sortedSet, minTime, maxTime);
        }
        #endregion

        #region Interface Methods
        public float[] GetTerrainPoints(float time)
        {
            if (time <= minTime)
            {
                // The set is ordered by time, so First is the row at minTime.
                return EntryToArray(csvEntries.First());
            }
            else if (time >= maxTime)
            {
                return EntryToArray(csvEntries.Last());
            }

            // A time equal to an inner row's time takes that row as the first entry, with full
            // weight.
            CsvEntry firstEntry = csvEntries.Last(x => time - x.Time >= 0);
            // The condition is strictly greater, so this row never equals firstEntry. With rows at
            // 0, 2 and 4 and a time of 3, the first entry is the row at 2 and the second is the
            // row at 4. Both lookups scan the set from one end.
            CsvEntry secondEntry = csvEntries.First(x => x.Time - time > 0);

            return Interpolate(time, firstEntry, secondEntry);
        }
        #endregion

        #region Private Static Methods
        private static float[] EntryToArray(CsvEntry entry)
        {
            return new float[] { entry.Z1, entry.Z2, entry.Z3, entry.Z4 };
        }

        private static float[] Interpolate(float t, CsvEntry firstEntry, CsvEntry secondEntry)
        {
            float firstDiff = t - firstEntry.Time;
            float secondDiff = secondEntry.Time - t;
            // Each row's weight is the distance to the other row divided by the gap, so the
            // weights sum to 1. A time of 3 between rows at 2 and 4 gives 0.5 each. A time of 2.5
            // gives 0.75 to the first row and 0.25 to the second.
            float firstPercentage = secondDiff / (firstDiff + secondDiff);
            float secondPercentage = firstDiff / (secondDiff + firstDiff);

            float interpolatedZ1 = firstEntry.Z1 * firstPercentage + secondEntry.Z1 * secondPercentage;
            float interpolatedZ2 = firstEntry.Z2 * firstPercentage + secondEntry.Z2 * secondPercentage;
            float interpolatedZ3 = firstEntry.Z3 * firstPercentage + secondEntry.Z3 * secondPercentage;
            float interpolatedZ4 = firstEntry.Z4 * firstPercentage + secondEntry.Z4 * secondPercentage;

            return new float[] { interpolatedZ1, interpolatedZ2, interpolatedZ3, interpolatedZ4 };
        }
        #endregion
    }
}
