/*
 * Broadcasts the left button, right button and screen tap to IControlObserver observers, passing
 * each event's name as a string to CustomNotify.
 */
using UnityEngine;

public class ControlSubject : Subject<ControlSubject>
{
	public void LeftButton()
	{
        CustomNotify<IControlObserver>( "LeftButton" );
	}

	public void RightButton()
	{
        CustomNotify<IControlObserver>( "RightButton" );
	}

    public void ScreenTap()
    {
        CustomNotify<IControlObserver>( "ScreenTap" );
    }
}
