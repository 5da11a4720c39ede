/*
 * Array and list extension helpers that scan with delegates the caller supplies: filtering, single
 * lookup, mapping, existence checks, picking an extreme by key, and in-place sorting. Each method
 * is a plain index loop over the input, so source order is kept wherever a result array is built.
 * The sorts reorder the caller's own array or list and return no copy. Delegates run again on
 * every comparison, so a costly key selector is paid many times.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 数组与列表的查找、排序等扩展方法
/// </summary>
public static class ArrayHelper
{
    /// <summary>
    /// 找出所有满足条件的元素
    /// </summary>
    public static T[] FindAll<T>(this T[] array, Func<T, bool> condition)
    {
        // Capacity is the input length, the most that can match; ToArray then trims to the matched
        // count and keeps source order.
        List<T> found = new List<T>(array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            if (condition(array[i]))
            {
                found.Add(array[i]);
            }
        }
        return found.ToArray();
    }

    /// <summary>
    /// 查找满足条件的元素（有多个时取最后一个）
    /// </summary>
    public static T Find<T>(this T[] array, Func<T, bool> condition)
    {
        // Each match overwrites the result, so the last matching element wins; with no match the
        // type default comes back (null or zero).
        T result = default(T);
        for (int i = 0; i < array.Length; i++)
        {
            if (condition(array[i]))
            {
                result = array[i];
            }
        }
        return result;
    }

    /// <summary>
    /// 按条件升序排列数组
    /// </summary>
    public static void OrderByAsc<T, Q>(this T[] array, Func<T, Q> condition) where Q : IComparable
    {
        // Exchange sort: after pass i, slot i holds the smallest remaining key. Keys [3,1,2]: i=0
        // swaps 3 and 1 to give [1,3,2], then i=1 swaps 3 and 2 to give [1,2,3]. Cost grows with
        // the square of the length, and equal keys may change relative order.
        for (int i = 0; i < array.Length; i++)
        {
            for (int j = i + 1; j < array.Length; j++)
            {
                if (condition(array[i]).CompareTo(condition(array[j])) > 0)
                {
                    T temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// 按条件升序排列列表
    /// </summary>
    public static void OrderByAsc<T, Q>(this List<T> array, Func<T, Q> condition) where Q : IComparable
    {
        for (int i = 0; i < array.Count; i++)
        {
            for (int j = i + 1; j < array.Count; j++)
            {
                if (condition(array[i]).CompareTo(condition(array[j])) > 0)
                {
                    T temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// 按条件降序排列数组
    /// </summary>
    public static void OrderByDesc<T, Q>(this T[] array, Func<T, Q> condition) where Q : IComparable
    {
        for (int i = 0; i < array.Length; i++)
        {
            for (int j = i + 1; j < array.Length; j++)
            {
                // Mirror of the ascending sort: swapping when the earlier key is smaller leaves
                // the largest remaining key at slot i.
                if (condition(array[i]).CompareTo(condition(array[j])) < 0)
                {
                    T temp = array[i];
                    array[i] = array[j];
                    array[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// 依次两两比较，取出最大或最小的元素
    /// </summary>
    public static T GetMaxOrMinElement<T>(this T[] array, Func<T, T, T> condition)
    {
        // Folds left to right, passing the running result and the next element to the delegate;
        // with (a,b)=>a>b?a:b over [2,5,3] the result goes 2, 5, 5. An empty array makes this
        // array[0] read throw.
        T result = array[0];
        for (int i = 1; i < array.Length; i++)
        {
            result = condition(result, array[i]);
        }
        return result;
    }

    /// <summary>
    /// 取出每个元素对应的对象，过滤掉空的
    /// </summary>
    public static Q[] FilterElement<T, Q>(this T[] array, Func<T, Q> condition) where Q : UnityEngine.Object
    {
        List<Q> found = new List<Q>(array.Length);
        for (int i = 0; i < array.Length; i++)
        {
            // This != null is UnityEngine.Object's check, so destroyed objects are dropped too;
            // the delegate runs a second time for each kept element.
            if (condition(array[i]) != null)
            {
                found.Add(condition(array[i]));
            }
        }
        return found.ToArray();
    }

    /// <summary>
    /// 将每个元素映射为新的值
    /// </summary>
    public static Q[] Select<T, Q>(this T[] array, Func<T, Q> condition)
    {
        Q[] result = new Q[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            result[i] = condition(array[i]);
        }
        return result;
    }

    /// <summary>
    /// 按条件取出最大的元素
    /// </summary>
    public static T GetMax<T, Q>(this T[] array, Func<T, Q> condition) where Q : IComparable
    {
        T result = array[0];
        for (int i = 1; i < array.Length; i++)
        {
            // Strict comparison keeps the earlier element on ties, so the first of several equal
            // maxima is returned.
            if (condition(result).CompareTo(condition(array[i])) < 0)
            {
                result = array[i];
            }
        }
        return result;
    }

    /// <summary>
    /// 按条件取出最小的元素
    /// </summary>
    public static T GetMin<T, Q>(this T[] array, Func<T, Q> condition) where Q : IComparable
    {
        T result = array[0];
        for (int i = 1; i < array.Length; i++)
        {
            // Same as GetMax with the comparison flipped; ties keep the first minimum.
            if (condition(result).CompareTo(condition(array[i])) > 0)
            {
                result = array[i];
            }
        }
        return result;
    }

    /// <summary>
    /// 是否存在满足条件的元素
    /// </summary>
    public static bool Contain<T>(this T[] array, Func<T, bool> condition)
    {
        bool exists = false;
        for (int i = 0; i < array.Length; i++)
        {
            if (condition(array[i]))
            {
                exists = true;
                break;
            }
        }
        return exists;
    }
}
