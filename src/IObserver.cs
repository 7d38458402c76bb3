/// <summary>
/// One callback without data, Receive, for anything being notified.
/// </summary>
public interface IObserver
{
    void Receive();
}
