// Stand-in for the Android host: Java.Lang and Android.Runtime, the Java object model as
// Xamarin binds it (plain .NET objects here; a cast is a cast).
using System;

namespace Java.Lang
{
    public interface ICharSequence
    {
        string ToString();
    }

    public class Object : Android.Runtime.IJavaObject, IDisposable
    {
        /// <summary>
        /// Does nothing here; in Xamarin it releases the object's Java peer, after which the object
        /// can no longer be used.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }
}
