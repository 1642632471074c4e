/*
 * Tallies how often each finishing place occurs and reports each place's share of all recorded
 * places as a percentage. AddPlace is the only method that writes: it increments one bucket of
 * PlaceCounts and TotalPlaces together, so the buckets sum to TotalPlaces as long as they are
 * filled only through it. Places 1 to 10 each have their own bucket, place 0 has bucket 0, and
 * every place from 11 up shares bucket 11. The PlacesN getters read those buckets through
 * GetPlaceCount and divide by TotalPlaces.
 */
using System;
using System.Runtime.CompilerServices;

using Common;
namespace ZenreVex.DataModel
{
    public class TournamentsPlacesData
    {
        /// <summary>
        /// Twelve buckets indexed 0 to 11, with index 11 as the shared bucket for 11th place and
        /// anything worse; index 0 fills only when place 0 is passed. As a public field it can be
        /// written directly, which would leave TotalPlaces out of step.
        /// </summary>
        public Int32[] PlaceCounts = new Int32[12];
        public Int32 TotalPlaces;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TournamentsPlacesData AddPlace(Int32 place)
        {
            // Negative places are rejected here with an ArgumentException; otherwise the array
            // index would throw IndexOutOfRangeException instead.
            if (place < 0)
            {
                throw new ArgumentException(string.Format("place can't be {0}", place));
            }
            // Clamps to the shared bucket, so AddPlace(15) increments PlaceCounts[11], the same
            // slot as AddPlace(11). Returns this so calls can be chained.
            this.PlaceCounts[(place < 11 ? place : 11)]++;
            this.TotalPlaces++;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Int32 GetPlaceCount(Int32 place)
        {
            // Uses the same clamping as AddPlace, so GetPlaceCount(20) returns the combined count
            // for 11th and worse. There is no negative check here, so a negative place throws
            // IndexOutOfRangeException.
            return this.PlaceCounts[(place < 11 ? place : 11)];
        }

        public Double Places1st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // With nothing recorded the share is reported as 0, where dividing by a zero total
                // would give NaN.
                if (this.TotalPlaces != 0)
                {
                    // Casting to Double avoids integer division: 3 firsts out of 8 places gives 3
                    // / 8 * 100 = 37.5 before Rounded(1) is applied. Each of the other getters
                    // repeats this with its own bucket.
                    return ((Double)this.GetPlaceCount(1) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;                
            }
        }

        public Double Places2st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(2) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places3st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(3) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places4st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(4) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places5st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(5) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places6st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(6) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places7st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(7) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places8st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(8) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places9st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(9) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;
            }
        }

        public Double Places10st
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    return ((Double)this.GetPlaceCount(10) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;

            }
        }

        public Double Places11Higher
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.TotalPlaces != 0)
                {
                    // Reads the shared bucket, so this is the share of every place from 11 down: 2
                    // entries at 11th and 1 at 14th out of 10 places gives 30.
                    return ((Double)this.GetPlaceCount(11) / (Double)this.TotalPlaces * 100.0).Rounded(1);
                }

                return 0;

            }
        }
    }
}
