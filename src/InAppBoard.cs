/*
 * A ruby purchase panel that pauses the game while open. Enabling resets the button scales and
 * sets Time.timeScale to 0, and closing restores 1 unless the item board is active. Each ruby
 * method checks the network, showing an alert if there is none, before starting a Google Play
 * purchase of its product. The matching getruby method credits the rubies with the order id, calls
 * RubyMove, saves items in four play scenes, and closes the board once its button has pulsed.
 */
using UnityEngine;

public class InAppBoard : MonoSingleton<InAppBoard>
{	
	public GameObject[] RubyBtn;

	void OnEnable()
	{
		foreach (var item in this.RubyBtn)
		{
			item.transform.localScale = Vector3.one;
		}
		Time.timeScale = 0.0f;
	}
	void OnDisable()
	{
		// Time stays stopped while the item board is active.
		if (!MonoSingleton<DataSave>.inst.ItemBoard.activeSelf)
		{			
			Time.timeScale = 1.0f;
		}
	}
	
	/// <summary>
	/// Restores time by the same rule as OnDisable, then has DataSave turn the board off.
	/// </summary>
	private void CloseBoard()
	{
		if (!MonoSingleton<DataSave>.inst.ItemBoard.activeSelf)
		{			
			Time.timeScale = 1.0f;
		}
		MonoSingleton<DataSave>.inst.InAppBoardOff();
	}	
	
	void ruby5()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			// The alert's button reads the localized CONFIRM string, the same text
			// GoogleIABEventListener matches to restart time and close this board.
			EtceteraAndroid.showAlert("", StringBag.GetString("NETWORK_ERROR"), StringBag.GetString("CONFIRM"));
			return;
		}
		GoogleIAB.purchaseProduct("com.zenlalix.ddungruby5");
	}
	
	public void getruby5(string sOrderID)
	{
		// The pulse uses estimated time because timeScale is 0 while the board is open; it
		// ping-pongs the button to half size with two repeats, then CloseBoard runs.
		LeanTween.scale(RubyBtn[0], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard).setUseEstimatedTime(true);
        // Credits 5 rubies, and the larger packs credit 60, 130, 350 and 750. RubyBtn must hold at
        // least five buttons, one per pack by index 0 to 4.
        MonoSingleton<RubyInfo>.inst.FastRubyChange(5, true, sOrderID, string.Empty);
		// The count passed to RubyMove rises with the pack: 10, 10, 20, 30 and 40. Each starts
		// from a different y, 10 units in front of the board.
		MonoSingleton<RubyInfo>.inst.RubyMove(10, new Vector3(0, 3.2f, transform.position.z - 10), MonoSingleton<RubyInfo>.inst.RubyObject.transform.position.sZ(transform.position.z - 5));
		// Only these four gameplay scenes save items after a purchase.
		if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "RunwayScene" || Application.loadedLevelName == "TimeGame" || Application.loadedLevelName == "GameScene2")
		{
			MonoSingleton<CurrentITEM>.inst.SaveItem();
		}
	}

	void ruby50()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("", StringBag.GetString("NETWORK_ERROR"), StringBag.GetString("CONFIRM"));
			return;
		}
		GoogleIAB.purchaseProduct("com.zenlalix.ddungruby50");
	}
	
	public void getruby50(string sOrderID)
	{
		LeanTween.scale(RubyBtn[1], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard).setUseEstimatedTime(true);
        MonoSingleton<RubyInfo>.inst.FastRubyChange(60, true, sOrderID, string.Empty);
		MonoSingleton<RubyInfo>.inst.RubyMove(10, new Vector3(0, 3.2f, transform.position.z - 10), MonoSingleton<RubyInfo>.inst.RubyObject.transform.position.sZ(transform.position.z - 5));
		if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "RunwayScene" || Application.loadedLevelName == "TimeGame" || Application.loadedLevelName == "GameScene2")
		{
			MonoSingleton<CurrentITEM>.inst.SaveItem();
		}
	}

	void ruby100()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("", StringBag.GetString("NETWORK_ERROR"), StringBag.GetString("CONFIRM"));
			return;
		}
		GoogleIAB.purchaseProduct("com.zenlalix.ddungruby100");
	}
	
	public void getruby100(string sOrderID)
	{
		LeanTween.scale(RubyBtn[2], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard).setUseEstimatedTime(true);
        MonoSingleton<RubyInfo>.inst.FastRubyChange(130, true,sOrderID, string.Empty);
		MonoSingleton<RubyInfo>.inst.RubyMove(20, new Vector3(0, -1.4f, transform.position.z - 10),MonoSingleton<RubyInfo>.inst.RubyObject. transform.position.sZ(transform.position.z - 5));
		if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "RunwayScene" || Application.loadedLevelName == "TimeGame" || Application.loadedLevelName == "GameScene2")
		{
			MonoSingleton<CurrentITEM>.inst.SaveItem();
		}
	}

	void ruby250()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("", StringBag.GetString("NETWORK_ERROR"), StringBag.GetString("CONFIRM"));
			return;
		}
		GoogleIAB.purchaseProduct("com.zenlalix.ddungruby250");
	}
	
	public void getruby250(string sOrderID)
	{
		LeanTween.scale(RubyBtn[3], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard).setUseEstimatedTime(true);
        MonoSingleton<RubyInfo>.inst.FastRubyChange(350, true, sOrderID, string.Empty);
		MonoSingleton<RubyInfo>.inst.RubyMove(30, new Vector3(0, -6, transform.position.z - 10),MonoSingleton<RubyInfo>.inst.RubyObject. transform.position.sZ(transform.position.z - 5));
		if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "RunwayScene" || Application.loadedLevelName == "TimeGame" || Application.loadedLevelName == "GameScene2")
		{
			MonoSingleton<CurrentITEM>.inst.SaveItem();
		}
	}

	void ruby500()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EtceteraAndroid.showAlert("", StringBag.GetString("NETWORK_ERROR"), StringBag.GetString("CONFIRM"));
			return;
		}
		GoogleIAB.purchaseProduct("com.zenlalix.ddungruby500");
	}
	
	public void getruby500(string sOrderID)
	{
		LeanTween.scale(RubyBtn[4], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard).setUseEstimatedTime(true);
		MonoSingleton<RubyInfo>.inst.FastRubyChange(750, true, sOrderID, string.Empty);
		MonoSingleton<RubyInfo>.inst.RubyMove(40, new Vector3(0, -10.6f, transform.position.z - 10),MonoSingleton<RubyInfo>.inst.RubyObject. transform.position.sZ(transform.position.z - 5));
		if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "RunwayScene" || Application.loadedLevelName == "TimeGame" || Application.loadedLevelName == "GameScene2")
		{
			MonoSingleton<CurrentITEM>.inst.SaveItem();
		}
	}

	/// <summary>
	/// Closes the board the same way the purchase pulse does when it ends.
	/// </summary>
	void InAppExit()
	{		
		CloseBoard();
	}
}
