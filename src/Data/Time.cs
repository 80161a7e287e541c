using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  /// <summary>
  /// Hour and minute of one day; ordering compares the hour first, then the minute.
  /// </summary>
  [Serializable]
  public struct Time
  {
    [Range(0, 24 - 1)] public byte Hour;
    [Range(0, 60 - 1)] public byte Minute;

    /// <summary>
    /// Minutes since midnight, e.g. 13:05 gives 785.
    /// </summary>
    public int GetTotalMinutes() => (Hour * 60) + Minute;
    public static bool operator <(Time left, Time right)
    {
      // Compare hours first
      if (left.Hour < right.Hour)
        return true; // the left is earlier

      if (left.Hour > right.Hour)
        return false; // the left is later

      // If hours are equal, compare minutes
      return left.Minute < right.Minute;
    }
    public static bool operator >(Time left, Time right)
    {
      if (left.Hour > right.Hour)
        return true;
      if (left.Hour < right.Hour)
        return false;

      return left.Minute > right.Minute;
    }
    public static bool operator <=(Time left, Time right) => left < right || left == right;
    public static bool operator >=(Time left, Time right) => left > right || left == right;
    public static bool operator ==(Time left, Time right) => left.Hour == right.Hour && left.Minute == right.Minute;
    public static bool operator !=(Time left, Time right) => !(left == right);

    public override bool Equals(object obj)
    {
      if (obj is Time other)
      {
        return this == other;
      }

      return false;
    }
    /// <summary>
    /// Combines both fields so equal times hash the same, as Equals requires.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked // Disable overflow checking
      {
        // Use an arbitrary prime number as the initial hash value
        int hash = 17;

        // Multiply the hash by another prime number to improve distribution
        hash = hash * 23 + Hour.GetHashCode();
        hash = hash * 23 + Minute.GetHashCode();

        return hash;
      }
    }
  }
}
