/*
 * Small shared helpers: bool and int conversion, a shorthand for string.Format, copying a
 * dictionary to and from parallel key and value arrays, lazy line splitting, and fluent Map and
 * Tee calls that pass a value through a delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

[DebuggerNonUserCode]
public static class UFExtensions
{
    public static int ToInt(this bool @this)
    {
        return @this == true ? 1 : 0;
    }

    public static bool ToBool(this int @this)
    {
        return @this != 0;
    }
}

[DebuggerNonUserCode]
public static class Extensions
{
    public static string F(this string s, params object[] args)
    {
        return string.Format(s, args);
    }

    /// <summary>
    /// Both arrays are filled in the dictionary's enumeration order, so keys[i] and values[i]
    /// always belong to the same entry. An empty dictionary yields two zero-length arrays.
    /// </summary>
    public static void ToArrays<TKey, TValue>(this Dictionary<TKey, TValue> @this,
                                                out TKey[] keys,
                                                out TValue[] values) 
    {
        keys = new TKey[@this.Count];
        values = new TValue[@this.Count];

        var i = 0;
        using (var enumerator = @this.GetEnumerator()) 
        {
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                keys[i] = entry.Key;
                values[i] = entry.Value;
                ++i;
            }
        }   
    }

    /// <summary>
    /// When the lengths differ, nothing is added and no error is raised. Dictionary.Add throws on a
    /// key that already exists, and pairs added before that key stay in the dictionary.
    /// </summary>
    public static void AddArrays<TKey, TValue>(this Dictionary<TKey, TValue> @this,
                                                TKey[] keys,
                                                TValue[] values)
    {
        if (keys.Length != values.Length)
        {
            return;
        }

        for (int i = 0; i < keys.Length; ++i)
        {
            @this.Add(keys[i], values[i]);
        }
    }

    /// <summary>
    /// Lines are produced lazily, so the reader is created only when enumeration starts. An empty
    /// string yields no lines.
    /// </summary>
    public static IEnumerable<string> ReadLines(this string s)
    {
        using (var sr = new StringReader(s))
        {
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                yield return line;
            }
        }
    }
}

[DebuggerNonUserCode]
public static class FunctionalExtensions
{
    public static TResult Map<TSource, TResult>(
            this TSource @this, Func<TSource, TResult> fn)
    {
        return fn(@this);
    }

    public static T Tee<T>(this T @this, Action<T> act)
    {
        act(@this);
        return @this;
    }
}
