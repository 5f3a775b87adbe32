/*
 * Releases native and disposable resources through IDisposable, and turns object graphs into
 * nested dictionaries by reflection. DisposableList disposes the entries it holds, UnmanagedBuffer
 * passes its pointer to Module1.Free, and NativeString copies a string into unmanaged UTF-16
 * memory and writes its address into a caller's pointer. Each public Dispose runs the protected
 * Dispose(true) and then suppresses finalization. ObjectFlattener tracks, per thread, the objects
 * it is inside so that cycles end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

internal class Globals
{
    public static bool Enabled = true;
}

internal class DisposableList : IDisposable
{
    /// <summary>
    /// Entries of any type may be added. Only those that implement IDisposable are disposed, from
    /// first to last, and the rest are skipped.
    /// </summary>
    internal readonly LinkedList<object> disposables = new LinkedList<object>();

    private void DisposeAll()
    {
        IDisposable disposable = default(IDisposable);
        using (LinkedList<object>.Enumerator enumerator = this.disposables.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                disposable = enumerator.Current as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// With disposing false nothing is released, so entries are disposed only through the public
    /// Dispose.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.DisposeAll();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

internal class UnmanagedBuffer : Globals, IDisposable
{
    private unsafe sbyte* buffer;

    private unsafe void ReleaseBuffer()
    {
        Module1.Free((void*)this.buffer);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // Both branches pass the same pointer to Module1.Free, so the buffer is released whether
            // or not disposing is true.
            Module1.Free((void*)this.buffer);
            return;
        }
        this.ReleaseBuffer();
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

internal class NativeString : Globals, IDisposable
{
    /// <summary>
    /// Holds the block from the constructor, or IntPtr.Zero once released, so a second release does
    /// nothing.
    /// </summary>
    private IntPtr handle;

    /// <summary>
    /// The address written to target stays valid only until this object is disposed. A null value
    /// gives IntPtr.Zero, so target receives a null pointer and nothing is freed later.
    /// </summary>
    public unsafe NativeString(char** target, string value)
    {
        IntPtr allocated = Marshal.StringToHGlobalUni(value);
        this.handle = allocated;
        *target = (char*)this.handle.ToPointer();
    }

    private void ReleaseString()
    {
        if (!(this.handle == IntPtr.Zero))
        {
            Marshal.FreeHGlobal(this.handle);
            this.handle = IntPtr.Zero;
        }
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            this.ReleaseString();
            return;
        }
        this.ReleaseString();
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}

internal class ObjectFlattener
{
    // The objects being flattened on this thread, from the outermost down to the current one.
    [ThreadStatic]
    private static HashSet<object> path;

    /// <summary>
    /// Reference types become a dictionary keyed by field name, or by name plus "_" plus index for
    /// elements. Value types and primitives come back unchanged. Any exception, including a null
    /// value, is returned as the result instead of being thrown; so is a reference back to an
    /// object that is still being flattened, which would otherwise be followed without end.
    /// </summary>
    public static object Flatten(string name, object value)
    {
        Dictionary<string, object> result;
        bool entered = false;
        try
        {
            result = new Dictionary<string, object>();
            if (!value.GetType().IsValueType && !value.GetType().IsPrimitive)
            {
                // Created lazily because a thread-static initializer would run on only one thread.
                // Identity comparison stops an object that overrides Equals from matching a
                // distinct but equal one.
                path ??= new HashSet<object>(ReferenceEqualityComparer.Instance);
                // When the value is already on the path, entered stays false, so the finally block
                // leaves the outer call's entry in place.
                if (!(entered = path.Add(value)))
                {
                    return new InvalidOperationException(name + " refers back to an object that holds it.");
                }
                // For name "items" and a two-element array, the keys are "items_0" and "items_1",
                // and each holds its element flattened under that key. A null element becomes the
                // exception its own flattening returns.
                if (typeof(Array).IsAssignableFrom(value.GetType()))
                {
                    MethodInfo accessor = value.GetType().GetProperty("Length").GetGetMethod();
                    int length = int.Parse(accessor.Invoke(value, null).ToString());
                    Type[] parameterTypes = new Type[1] { typeof(int) };
                    accessor = value.GetType().GetMethod("GetValue", parameterTypes);
                    for (int index = 0; index < length; index += 1)
                    {
                        object[] arguments = new object[1] { index };
                        object element = accessor.Invoke(value, arguments);
                        result.Add(string.Concat(string.Concat(name, "_"), index.ToString()), Flatten(string.Concat(string.Concat(name, "_"), index.ToString()), element));
                    }
                    return result;
                }
                // Count and Item are read by reflection, giving the same name_index keys as
                // arrays.
                if (typeof(IList).IsAssignableFrom(value.GetType()))
                {
                    PropertyInfo property = null;
                    MethodInfo getter = null;
                    property = value.GetType().GetProperty("Count");
                    getter = property.GetGetMethod();
                    int count = int.Parse(getter.Invoke(value, null).ToString());
                    property = value.GetType().GetProperty("Item");
                    getter = property.GetGetMethod();
                    for (int index = 0; index < count; index += 1)
                    {
                        object[] arguments = new object[1] { index };
                        object item = getter.Invoke(value, arguments);
                        result.Add(string.Concat(string.Concat(name, "_"), index.ToString()), Flatten(string.Concat(string.Concat(name, "_"), index.ToString()), item));
                    }
                    return result;
                }
                // DeclaredOnly leaves out inherited fields, and keys are bare field names without
                // the parent's name.
                FieldInfo[] fields = value.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                for (int index = 0; index < fields.Length; index += 1)
                {
                    FieldInfo field = fields[index];
                    result.Add(field.Name, Flatten(field.Name, field.GetValue(value)));
                }
                return result;
            }
            return value;
        }
        catch (Exception ex)
        {
            return ex;
        }
        finally
        {
            // Removing the value on exit means an object reached through two separate branches,
            // with no cycle, is flattened both times. Only an object still on the current chain is
            // rejected.
            if (entered)
            {
                path.Remove(value);
            }
        }
    }
}
