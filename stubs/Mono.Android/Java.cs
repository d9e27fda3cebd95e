// Stand-in for Mono.Android: the Java bridge types the head uses (objects, classes, runnables, exported methods).
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
    }

    /// <summary>A Java string, as view tags hold them.</summary>
    public sealed class String : Object
    {
        readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }

    public sealed class Class : Object
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        Class(Type type)
        {
            Type = type;
            Name = type.Namespace.ToLowerInvariant() + "." + type.Name;
        }

        /// <summary>The Java name of the class: its lower-cased namespace and its name.</summary>
        public string Name { get; }

        internal Type Type { get; }

        public static Class FromType(Type type)
        {
            var c = new Class(type);
            lock (s_types)
                s_types[c.Name] = type;
            return c;
        }

        internal static Type TypeOf(string name)
        {
            lock (s_types)
                return s_types.TryGetValue(name, out var type) ? type : null;
        }
    }

    public interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }

    public sealed class Runnable : Object, IRunnable
    {
        readonly Action _handler;

        public Runnable(Action handler)
        {
            _handler = handler;
        }

        public void Run() => _handler();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Interop
{
    /// <summary>Exports a method to Java under a name, so a layout's android:onClick can reach it.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject
    {
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject =>
            (TResult)instance;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Names the app's Resource class, so the inflater can map resource ids to names.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }
}
