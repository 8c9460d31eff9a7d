/*
 * Sorts objects by a property named at run time. Reverser reads that property from both items by
 * reflection and compares the values with Comparer.Default, negating the result for DESC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace MILETEC.MET.DataAnalyse
{
    /// <summary>
    /// 排序方向
    /// </summary>
    public struct ReverserInfo
    {
        public enum Direction
        {
            ASC = 0,
            DESC = 1
        }
    }

    /// <summary>
    /// 按属性名比较两个实体，供 List.Sort 使用
    /// </summary>
    public class Reverser<T> : IComparer<T>
    {
        private PropertyInfo property;
        private ReverserInfo.Direction direction;

        public Reverser(Type type, string name, ReverserInfo.Direction direction)
        {
            // GetProperty gives null for an unknown name, and every Compare call then throws.
            this.property = type.GetProperty(name);
            this.direction = direction;
        }

        public int Compare(T x, T y)
        {
            // Comparer.Default puts null before any value and needs values that implement
            // IComparable, such as int or string.
            int result = Comparer.Default.Compare(property.GetValue(x, null), property.GetValue(y, null));
            return direction == ReverserInfo.Direction.ASC ? result : -result;
        }
    }
}
