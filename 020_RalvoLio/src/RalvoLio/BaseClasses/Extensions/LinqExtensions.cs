/*
 * Finds the smallest and largest items of a sequence, over all of it or over a half-open index
 * range, and averages double, float or int items over such a range. The NoInit methods only update
 * min and max values the caller supplies, while MinMax and RangeMinMax seed both with one element
 * and then call their NoInit partner. Range methods clamp their bounds to the length and read
 * items by ElementAt, which walks a non-list sequence again for each index.
 */
using BaseUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalvoLio.BaseClasses.Extensions
{
    public static class LinqExtensions
    {
        /// <summary>
        /// Replaces min only on a strictly smaller item and max only on a strictly larger one:
        /// seeds 5 and 5 over {3, 8} give 3 and 8, while seeds 0 and 10 stay as they are. An empty
        /// sequence changes nothing.
        /// </summary>
        public static void MinMaxNoInit<T> (this IEnumerable<T> enumeration, ref T min, ref T max) where T:IComparable
        {
            foreach (var item in enumeration)
            {
                if (item.CompareTo (min) < 0)
                {
                    min = item;
                }

                if (item.CompareTo (max) > 0)
                {
                    max = item;
                }
            }
        }

        public static void MinMax<T> (this IEnumerable<T> enumeration, out T min, out T max) where T : IComparable
        {
            // First throws InvalidOperationException on an empty sequence.
            min = enumeration.First ();
            max = min;

            MinMaxNoInit (enumeration, ref min, ref max);
        }

        public static void RangeMinMaxNoInit<T> (this IEnumerable<T> enumeration, int from, int to, ref T min, ref T max) where T : IComparable
        {
            // With 5 items, from -2 and to 10 clamp to indices 0 through 4, and a to at or below
            // from scans nothing.
            if (from < 0)
            {
                from = 0;
            }
            else
            {
                from = from < enumeration.Count () ? from : enumeration.Count ();
            }

            to = to < enumeration.Count () ? to : enumeration.Count ();

            for (var i = from; i < to; i++)
            {
                T item = enumeration.ElementAt(i);

                if (item.CompareTo (min) < 0)
                {
                    min = item;
                }

                if (item.CompareTo (max) > 0)
                {
                    max = item;
                }
            }
        }

        public static void RangeMinMax<T> (this IEnumerable<T> enumeration, int from, int to, out T min, out T max) where T : IComparable
        {
            if (from < 0)
            {
                from = 0;
            }
            else
            {
                from = from < enumeration.Count () ? from : enumeration.Count ();
            }

            // ElementAt throws when from was clamped to Count, as on an empty sequence; if to is
            // at or below from, this seed is returned as both min and max.
            min = enumeration.ElementAt (from);
            max = min;

            RangeMinMaxNoInit (enumeration, from, to, ref min, ref max);
        }

        public static double RangeAverage (this IEnumerable<double> enumeration, int from, int to)
        {
            if (from < 0)
            {
                from = 0;
            }
            else
            {
                from = from < enumeration.Count () ? from : enumeration.Count ();
            }

            to = to < enumeration.Count () ? to : enumeration.Count ();

            // Over {2, 4, 6, 8} with from 1 and to 3, running is 10 and count is 2, giving 5; an
            // empty range hands SafeDiv a count of 0.
            double running = 0;
            int count = 0;

            for (var i = from; i < to; i++)
            {
                running += enumeration.ElementAt (i);
                count++;
            }

            return running.SafeDiv (count);
        }

        public static double RangeAverage (this IEnumerable<float> enumeration, int from, int to)
        {
            if (from < 0)
            {
                from = 0;
            }
            else
            {
                from = from < enumeration.Count () ? from : enumeration.Count ();
            }

            to = to < enumeration.Count () ? to : enumeration.Count ();

            double running = 0;
            int count = 0;

            for (var i = from; i < to; i++)
            {
                running += enumeration.ElementAt (i);
                count++;
            }

            return running.SafeDiv (count);
        }

        public static double RangeAverage (this IEnumerable<int> enumeration, int from, int to)
        {
            if (from < 0)
            {
                from = 0;
            }
            else
            {
                from = from < enumeration.Count () ? from : enumeration.Count ();
            }

            to = to < enumeration.Count () ? to : enumeration.Count ();

            // Int items are summed in a double, so a large total does not wrap as an int sum
            // would.
            double running = 0;
            int count = 0;

            for (var i = from; i < to; i++)
            {
                running += enumeration.ElementAt (i);
                count++;
            }

            return running.SafeDiv (count);
        }
    }
}
