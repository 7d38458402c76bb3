/// <summary>
/// Receives the three controls: left button, right button and screen tap.
/// </summary>
public interface IControlObserver
{
    void LeftButton();
    void RightButton();
    void ScreenTap();
}
