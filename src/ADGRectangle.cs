using UnityEngine;
using System;
using AdGeneration;

/// <summary>
/// AdGeneration rectangle, at the top or centred. A failed load is retried; past ERROR_LIMIT
/// failures, onExceedErrorLimit is raised once so another network can be tried.
/// </summary>
public class ADGRectangle : MonoBehaviour
{
	private const string RECTANGLE_LOCATION_ID = "YOUR_ADG_RECTANGLE_LOCATION_ID";
	private const int ERROR_LIMIT = 3;
	private const float WIDTH = 300f;
	private const float HEIGHT = 250f;

	public Action onExceedErrorLimit;

	private ADGView _rectangle;
	private int _errorCount;

	public void InitBanner()
	{
		_errorCount = 0;
		_rectangle = new ADGView(RECTANGLE_LOCATION_ID);
		_rectangle.OnFailedToReceiveAd = OnFailed;
		_rectangle.LoadRequest();
	}

	public void ShowRectangle(RectangleVertialType verticalType)
	{
		if (_rectangle == null) return;
		float x = (Screen.width - WIDTH) * 0.5f;
		float y = verticalType == RectangleVertialType.Center ? (Screen.height - HEIGHT) * 0.5f : 0f;
		_rectangle.Show(x, y);
	}

	public void HideBanner()
	{
		if (_rectangle != null)
		{
			_rectangle.Hide();
		}
	}

	private void OnFailed(string error)
	{
		Debug.Log("ADG rectangle failed : " + error);
		if (++_errorCount <= ERROR_LIMIT)
		{
			_rectangle.LoadRequest();
		}
		else if (_errorCount == ERROR_LIMIT + 1 && onExceedErrorLimit != null)
		{
			onExceedErrorLimit();
		}
	}
}
