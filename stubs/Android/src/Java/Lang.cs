// Stand-in for the Java.Lang binding types (Object, ICharSequence, String, boxed values, Runnable).
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every bound type. Dispose only drops the managed peer; the object stays usable.</summary>
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }

        /// <summary>
        /// The handle and ownership are ignored here, while in Xamarin this constructor wraps the
        /// given Java instance.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        private bool disposed;

        /// <summary>A non-zero handle until the managed peer is disposed, as in Xamarin.</summary>
        public IntPtr Handle => disposed ? IntPtr.Zero : new IntPtr(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this) | 1);

        public void Dispose()
        {
            disposed = true;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static explicit operator int(Object value) => ((Integer)value).IntValue();
        public static explicit operator long(Object value) => ((Long)value).LongValue();
        public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
        public static explicit operator double(Object value) => ((Double)value).DoubleValue();
        public static explicit operator float(Object value) => ((Float)value).FloatValue();
        public static explicit operator string(Object value) => value?.ToString();
    }

    public interface ICharSequence : IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value) { this.value = value ?? string.Empty; }

        public char CharAt(int index) => value[index];
        public int Length() => value.Length;
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => value.GetEnumerator();
    }

    public sealed class Integer : Object
    {
        private readonly int value;
        public Integer(int value) { this.value = value; }
        public int IntValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }

    public sealed class Long : Object
    {
        private readonly long value;
        public Long(long value) { this.value = value; }
        public long LongValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Long i && i.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Boolean : Object
    {
        private readonly bool value;
        public Boolean(bool value) { this.value = value; }
        public bool BooleanValue() => value;
        public override string ToString() => value ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean i && i.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Double : Object
    {
        private readonly double value;
        public Double(double value) { this.value = value; }
        public double DoubleValue() => value;
        /// <summary>
        /// Uses invariant .NET formatting, unlike Java's Double.toString. For example, 1.0 gives
        /// "1" here but "1.0" in Java, and very large or small values use a different exponent
        /// form.
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Double i && i.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Float : Object
    {
        private readonly float value;
        public Float(float value) { this.value = value; }
        public float FloatValue() => value;
        /// <summary>
        /// Same difference as Double: 2.0f gives "2" here, where Java's Float.toString gives "2.0".
        /// </summary>
        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Float i && i.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action action;
        public Runnable(Action handler) { action = handler; }
        public virtual void Run() => action?.Invoke();
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }
}
