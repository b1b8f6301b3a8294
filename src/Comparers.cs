using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Comparers
{
    /// <summary>
    /// Parameter values that are numbers are equal when they differ by no more than the tolerance;
    /// other values compare as objects.
    /// </summary>
    internal sealed class DoubleValueComparer : IEqualityComparer<object>
    {
        private readonly double _tolerance;

        public DoubleValueComparer(double tolerance)
        {
            _tolerance = tolerance;
        }

        public new bool Equals(object x, object y)
        {
            if (x is IConvertible && y is IConvertible && !(x is string) && !(y is string))
            {
                return Math.Abs(Convert.ToDouble(x) - Convert.ToDouble(y)) <= _tolerance;
            }
            return object.Equals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return 0;
        }
    }

    /// <summary>
    /// Parameter values that are numbers are equal when the native function at the given address,
    /// int f(double, double), returns nonzero for them; other values compare as objects.
    /// </summary>
    internal sealed class FunctionalDoubleValueComparer : IEqualityComparer<object>
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int DoubleComparison(double x, double y);

        private readonly DoubleComparison _comparison;

        public FunctionalDoubleValueComparer(long function)
        {
            _comparison = (DoubleComparison)Marshal.GetDelegateForFunctionPointer(new IntPtr(function), typeof(DoubleComparison));
        }

        public new bool Equals(object x, object y)
        {
            if (x is IConvertible && y is IConvertible && !(x is string) && !(y is string))
            {
                return _comparison(Convert.ToDouble(x), Convert.ToDouble(y)) != 0;
            }
            return object.Equals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return 0;
        }
    }
}
