// Stand-in for the Facebook SDK (sign-in service, not rebuilt). The Facebook settings are not part
// of the project, so the app id is empty.
using System;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		public static string AppId
		{
			get { return string.Empty; }
		}

		// Calls back at the next frame, as the SDK answers once it is ready.
		public static void Init(Action onInitComplete)
		{
			Debug.Log("Facebook: init");
			NextFrame.Run(onInitComplete);
		}
	}
}
