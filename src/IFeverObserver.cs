/// <summary>
/// Receives the four fever stages: cut-in, start, hurry-up and end.
/// </summary>
public interface IFeverObserver
{
    void FeverCutIn();
    void FeverStart();
    void FeverHurryUp();
    void FeverEnd();
}
