/*
 * Drives the Igaworks plugin's lifecycle: Awake initializes the plugin and starts the application,
 * Start opens a session, and pausing ends the session while resuming restarts LiveOps and reopens
 * it.
 */
using UnityEngine;

public class Adbrix : MonoBehaviour {
	void Awake()
	{
		IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startApplication();
	}
	
	void Start()
	{
		IgaworksUnityPluginAOS.Common.startSession();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			UnityEngine.Debug.Log("go to Background");
			IgaworksUnityPluginAOS.Common.endSession();
		}
		else
		{
			UnityEngine.Debug.Log("go to Foreground");
			IgaworksUnityPluginAOS.LiveOps.resume();
			IgaworksUnityPluginAOS.Common.startSession();           
		}		
	}
}
