// Stand-in for Prime31's native Android dialogs (EtceteraAndroid): not rebuilt. It keeps the alert
// that is shown; the host presses its button.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	// The alert on screen, null when none.
	public static string AlertMessage { get; private set; }
	public static string AlertButton { get; private set; }

	static EtceteraAndroid()
	{
		Host.Resetting += () => AlertMessage = AlertButton = null;
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("Alert: " + message + " [" + positiveButton + "]");
		AlertMessage = message;
		AlertButton = positiveButton;
	}

	// The host presses the shown alert's button.
	public static void PressAlertButton()
	{
		string sButton = AlertButton;
		AlertMessage = AlertButton = null;
		if (EtceteraAndroidManager.alertButtonClickedEvent != null)
		{
			EtceteraAndroidManager.alertButtonClickedEvent(sButton);
		}
	}
}

public static class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;
}
