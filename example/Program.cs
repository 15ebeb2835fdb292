using System;
using UnityEngine;

/// <summary>
/// The start: the splash scene as Unity loads it, then frames until the game quits or 10 s pass.
/// </summary>
public static class Program
{
	public static void Main()
	{
		splash cSplash = SplashScene.Build();
		Console.WriteLine("Splash scene loaded; running frames.");

		float fTime = 0f;
		bool bLogo = false;
		while (fTime < 10f && !Host.HasQuit)
		{
			Host.Step(0.02f);
			fTime += 0.02f;
			if (!bLogo && cSplash.GoogleLogo.activeSelf)
			{
				bLogo = true;
				Console.WriteLine("Logo shown: " + cSplash.GoogleLogo.GetComponent<tk2dSprite>().CurrentSprite.name);
			}
		}

		if (Host.HasQuit)
		{
			Console.WriteLine(string.Format("The game quit after {0:F2} s.", fTime));
		}
		else
		{
			Console.WriteLine(string.Format("Still running after {0:F2} s, level \"{1}\".", fTime, Application.loadedLevelName));
		}
	}
}
