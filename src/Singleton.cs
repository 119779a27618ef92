using System;

/// <summary>
/// Lazily creates one shared T on first access of singleton.
/// </summary>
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
            // Double-checked lock: the outer test skips locking once created; the inner one stops
            // two threads from each creating an instance.
            if (Singleton<T>.s_singleton == null)
            {
                object objectLock;
                System.Threading.Monitor.Enter(objectLock = Singleton<T>.s_objectLock);
                try
                {
                    if (Singleton<T>.s_singleton == null)
                    {
                        Singleton<T>.s_singleton = (default(T) == null) ? new T() : default(T);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(objectLock);
                }
            }
            return Singleton<T>.s_singleton;
        }
    }

    private static object s_objectLock = new Object();
}
