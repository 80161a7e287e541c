/*
 * Holds a calendar position as a serializable struct with ordering operators, plus extensions that
 * step TimeOfDay, WeekDay and Month to their next value. Comparisons go by Year, then
 * MonthOfYearNumber, then DayOfMonthNumber; the Month and WeekDay fields take no part, so two
 * dates with equal counters are equal whatever their enum fields hold.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    [Serializable]
    public struct Date
    {
        [Range(793, 1066)]
        public ushort Year;

        public Month Month;
        public WeekDay WeekDay;


        /// <summary>
        /// Counters set by Calendar alongside the enums and used by every comparison; hidden from
        /// the inspector.
        /// </summary>
        [HideInInspector] public byte DayOfMonthNumber;
        [HideInInspector] public byte MonthOfYearNumber;

        public static bool operator ==(Date left, Date right)
        {
            return left.Year == right.Year &&
                   left.MonthOfYearNumber == right.MonthOfYearNumber &&
                   left.DayOfMonthNumber == right.DayOfMonthNumber;
        }

        public static bool operator !=(Date left, Date right)
        {
            return !(left == right);
        }

        public static bool operator <(Date left, Date right)
        {
            if (left.Year < right.Year)
            {
                return true;
            }

            if (left.Year == right.Year && left.MonthOfYearNumber < right.MonthOfYearNumber)
            {
                return true;
            }

            return left.Year == right.Year &&
                   left.MonthOfYearNumber == right.MonthOfYearNumber &&
                   left.DayOfMonthNumber < right.DayOfMonthNumber;
        }

        public static bool operator >(Date left, Date right)
        {
            // Built from < and ==, so the four orderings stay consistent with each other.
            return !(left < right) && left != right;
        }

        public static bool operator <=(Date left, Date right)
        {
            return left == right || left < right;
        }

        public static bool operator >=(Date left, Date right)
        {
            return left == right || left > right;
        }

        public override bool Equals(object obj)
        {
            if (obj is not Date date)
            {
                return false;
            }

            return this == date;
        }

        /// <summary>
        /// Combines the same three fields that == uses, so equal dates hash equally; Year 800,
        /// month 1, day 1 gives ((17 * 23 + 800) * 23 + 1) * 23 + 1 = 630063.
        /// </summary>
        public override int GetHashCode()
        {
            //I know that this is terrible, but it's not gonna be used as a hash, thanks.
            //ReSharper disable NonReadonlyMemberInGetHashCode
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Year.GetHashCode();
                hash = hash * 23 + MonthOfYearNumber.GetHashCode();
                hash = hash * 23 + DayOfMonthNumber.GetHashCode();
                return hash;
            }
            //ReSharper restore NonReadonlyMemberInGetHashCode
        }
    }

    public static class DateTimeExtensions
    {
        public static TimeOfDay Next(this TimeOfDay p_timeOfDay)
        {
            return Next<TimeOfDay>(p_timeOfDay);
        }

        public static WeekDay Next(this WeekDay p_weekDay)
        {
            return Next<WeekDay>(p_weekDay);
        }

        public static Month Next(this Month p_month)
        {
            return Next<Month>(p_month);
        }

        private static T Next<T>(this T p_obj) where T : Enum
        {
            // Enum.GetValues returns the values sorted by numeric value, so Next follows that
            // order and wraps from the last back to the first; a value not defined in the enum
            // gives index -1 and so maps to the first value.
            T[] values = (T[]) Enum.GetValues(typeof(T));

            int i = Array.IndexOf(values, p_obj);
            int nextIndex = i == values.Length - 1 ? 0 : i + 1;

            return values[nextIndex];
        }
    }
}
