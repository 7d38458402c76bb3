/*
 * Generic observer registry with one static instance per concrete subclass, reached through
 * Instance. Observers add and remove themselves. Notify calls Receive on each of them, and
 * CustomNotify calls a named method through reflection on those that implement a given interface.
 */
using System.Collections.Generic;
using System.Reflection;

public class Subject<Extend> where Extend : class, new()
{
    /// <summary>
    /// The instance is created when the type is first used, which is why Extend needs a
    /// parameterless constructor that can be called.
    /// </summary>
    private static readonly Extend _instance = new Extend();
    public static Extend Instance { get { return _instance; } }

    protected Subject() { }

    protected List<IObserver> _observers = new List<IObserver>();

    public void AddObserver(IObserver observer)
    {
        // Duplicates are not checked for, so an observer added twice is notified twice.
        _observers.Add(observer);
    }

    public void RemoveObserver(IObserver observer)
    {
        // List.Remove removes only the first matching entry and does nothing if the observer is
        // absent.
        _observers.Remove(observer);
    }

    public void Notify()
    {
        // An observer that adds or removes observers while this loop runs makes the enumerator
        // throw InvalidOperationException.
        foreach (var item in _observers)
        {
            item.Receive();
        }
    }

    /// <summary>
    /// 継承先の関数を呼び出す
    /// </summary>
    public void CustomNotify<ExtendObserver>(string methodName, params object[] args) where ExtendObserver : class
    {
        foreach (var item in _observers)
        {
            var cast = item as ExtendObserver;
            if (cast != null)
            {
                // GetMethod looks up a public method on the observer's runtime type by name. If
                // there is no such method, the observer is skipped, and args must match the
                // method's parameters for Invoke to succeed.
                var method = cast.GetType().GetMethod(methodName);
                if (method != null) method.Invoke(cast, args);
            }
        }
    }
}
