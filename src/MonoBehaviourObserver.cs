using UnityEngine;

/// <summary>
/// Base MonoBehaviour for IObserver whose Receive does nothing until a subclass overrides it;
/// Subject.Notify calls it.
/// </summary>
public class MonoBehaviourObserver : MonoBehaviour,IObserver
{
    public virtual void Receive()
    {
    }
}
