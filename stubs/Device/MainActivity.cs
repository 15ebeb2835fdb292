// Stand-in for the Android sign-in helper class that splash.ProcessLogin reaches through
// AndroidJavaClass (a Java class on the device, not rebuilt): it signs in and sends
// OnLoginComplete with the user id to "Main Camera", as the helper does on a device.
using UnityEngine;

namespace com.zensaro.ziohelper
{
	public static class MainActivity
	{
		public static void Initialize(int iFirst, int iSecond)
		{
			string sUserID = "user-" + SystemInfo.deviceUniqueIdentifier.Substring(0, 12);
			Debug.Log("Android helper: signed in as " + sUserID);
			NextFrame.Run(() =>
			{
				GameObject cCamera = GameObject.Find("Main Camera");
				if (cCamera != null)
				{
					cCamera.SendMessage("OnLoginComplete", sUserID);
				}
			});
		}
	}
}
