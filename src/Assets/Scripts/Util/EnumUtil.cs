/*
 * Converts integers to enum values by scanning the enum's defined values for a numeric match.
 */
using System;

/// <summary>
/// Enum 类型 int 之间的互转
/// </summary>
public static class EnumUtil
{
    public static T IntToEnum<T>(int i)
    {
        // A non-enum T, or an int that no member has, yields default(T), the zero value, whether
        // or not a member is defined as 0.
        if (!typeof(T).IsEnum)
            return default(T);

        Array e = Enum.GetValues(typeof(T));
        foreach (var v in e)
        {
            if (Convert.ToInt32(v) == i)
                return (T)v;
        }
        return default(T);
    }

    /// <summary>
    /// The short, ushort, byte and sbyte overloads widen to int and use the same search.
    /// </summary>
    public static T ToEnum<T>(this int i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this short i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this ushort i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this byte i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this sbyte i)
    {
        return IntToEnum<T>(i);
    }
}
