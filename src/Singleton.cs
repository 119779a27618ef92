/*
 * Gives lazy, thread-guarded access to one shared instance of T, created on first read of
 * singleton with T's public parameterless constructor.
 */
using System;

public class Singleton<T> where T : new()
{
    private static T s_singleton = default(T);
    protected Singleton()
    {
    }
    public static T singleton
    {
        get
        {
            // Double-checked: the lock is taken only while the instance is missing, and the second
            // check stops two threads both creating one.
            if (s_singleton == null)
            {
                lock (s_objectLock)
                {
                    if (s_singleton == null)
                    {
                        s_singleton = new T();
                    }
                }
            }
            return s_singleton;
        }
    }

    /// <summary>
    /// With only System imported, Object here is System.Object. The lock needs a reference that is
    /// never reassigned.
    /// </summary>
    private static object s_objectLock = new Object();
}
