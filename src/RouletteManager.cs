/*
 * Runs the roulette scene. On load it flags prompts at certain clear levels and counts the stage.
 * On enable it localizes the buttons and draws the remaining spin count. RouletteStart spends one
 * spin and picks a weighted wheel slot. It tweens the wheel to land inside that slot, and after
 * the spin Reward reads the final angle back to pay ruby, coins or nothing. The spin flag blocks
 * overlapping spins. When spins run out, the purchase panel opens. After a purchase through
 * GetRoullet, the next run-out leaves for the Store scene instead.
 */
using UnityEngine;
using System.Collections;

public class RouletteManager : MonoSingleton<RouletteManager> {
	
	public GameObject		TextBoard;
	public GameObject		Madam;
	
	public GameObject		RoulletteObject;
	public GameObject		RoulletteObject2;
	
	public GameObject		SpinPlus;
	
	public tk2dSprite[]		RCount;
	
	/// <summary>
	/// True from the start of a spin until 1.5 s after its reward; RouletteStart exits early while
	/// it is set.
	/// </summary>
	bool					spin;
	
	public GameObject		Loading;

	public AudioClip		rouletteSpin;
	public AudioClip		rouletteSpinRe;
	public AudioClip		rouletteStop;
	public AudioClip		rouletteBomb;
	
	public GameObject[]		BonusPanel;
	public GameObject[]		BonusPanel2;
	
	public bool				b_first;
	
	public tk2dSprite		MoreBuy;
	public tk2dSprite		SpinBtn;
	
	public tk2dTextMesh		SpinText;
	
	/// <summary>
	/// Set by GetRoullet after a purchase and reset on each enable; it decides whether running out
	/// of spins opens SpinPlus or loads the Store.
	/// </summary>
	bool					b_SpinPlus;
	
	public GameObject		Roullette1;
	public GameObject		Roullette2;
	
	public tk2dSprite[]		RubyCountSprite;
	
	int						BonusStarCount;
	
	AsyncOperation			async;
//###############################

//									Unity Functions

//###############################
	void Awake(){
		
		// Resets the time scale on scene load, so time runs at normal speed even if an earlier
		// scene changed it.
		Time.timeScale = 1f;
		// At clear levels 10, 20, 30 and 50, b_GameClear is set only while its PlayerPrefs flag is
		// still 0; level 40 does the same for b_ReviewRuby with its own key. RunwayStage is then
		// raised by one on every load.
		if(MonoSingleton<DataSave>.inst.ClearLevel == 10 || MonoSingleton<DataSave>.inst.ClearLevel == 20
		|| MonoSingleton<DataSave>.inst.ClearLevel == 30 || MonoSingleton<DataSave>.inst.ClearLevel == 50){
			if(PlayerPrefs.GetInt("review", 0) == 0){
				MonoSingleton<DataSave>.inst.b_GameClear = true;
			}
		}else if(MonoSingleton<DataSave>.inst.ClearLevel == 40){
			if(PlayerPrefs.GetInt("ReviewRuby", 0) == 0){
				MonoSingleton<DataSave>.inst.b_ReviewRuby = true;
			}
		}
		PlayerPrefs.SetInt("RunwayStage", PlayerPrefs.GetInt("RunwayStage") + 1);
	}
	
	/// <summary>
	/// Plays the spin loop and, half a second before that clip ends, layers the second clip once.
	/// RouletteStart stops this coroutine half a second before the wheel settles.
	/// </summary>
	IEnumerator RoulletSpinAudioPlayer(){
		if(MonoSingleton<DataSave>.inst.b_SBGX){
			yield break;
		}
		audio.clip = rouletteSpin;
		audio.Play();
		yield return new WaitForSeconds(rouletteSpin.length-0.5f);
		audio.PlayOneShot(rouletteSpinRe);
	}
	
	void OnEnable(){
		b_SpinPlus = false;
		SpinText.renderer.enabled = false;
		
		SpinText.transform.FindChild("SYSFONT/TEXT").GetComponent<SysFontText>().Text = "\n右上方顯示當前抽獎次數！\n來試試手氣吧！";
		
		// Only the TW and HK languages switch the currency shown on the purchase panel; any other
		// language leaves the Money children as they are.
		if(MonoSingleton<DataSave>.inst.sLang_ == "TW")
		{
			SpinPlus.transform.Find("Money/USD").gameObject.SetActive(false);
			SpinPlus.transform.Find("Money/HKD").gameObject.SetActive(false);
			SpinPlus.transform.Find("Money/TWD").gameObject.SetActive(true);
		}
		else if(MonoSingleton<DataSave>.inst.sLang_ == "HK")
		{
			SpinPlus.transform.Find("Money/USD").gameObject.SetActive(false);
			SpinPlus.transform.Find("Money/HKD").gameObject.SetActive(true);
			SpinPlus.transform.Find("Money/TWD").gameObject.SetActive(false);
		}

		
		MoreBuy.spriteId = MoreBuy.GetSpriteIdByName( BraroRa.Lang.GetFileName("buy", "" ) );
		SpinBtn.spriteId = SpinBtn.GetSpriteIdByName( BraroRa.Lang.GetFileName("spin", "" ) );
		
		MoreBuy.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		SpinBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		
		// Below 10 spins only the units digit is activated, and the tens object keeps whatever
		// state it had. Digit sprites use the suffix "b", so 12 spins draws "2b" and "1b".
		if(MonoSingleton<DataSave>.inst.RouletteCount >= 10){
			RCount[0].gameObject.SetActive(true);
			RCount[1].gameObject.SetActive(true);
		}else{
			RCount[0].gameObject.SetActive(true);
		}
		RCount[0].spriteId = RCount[0].GetSpriteIdByName(MonoSingleton<DataSave>.inst.RouletteCount%10 + "b");
		RCount[1].spriteId = RCount[1].GetSpriteIdByName(MonoSingleton<DataSave>.inst.RouletteCount/10 + "b");
	}
	/// <summary>
	/// Closes the banner and saves before showing the loading screen, frees memory, then waits one
	/// second before loading the scene asynchronously.
	/// </summary>
	IEnumerator StartLoading(string SceneName){
		MonoSingleton<AdmobManager>.inst.BannerClose();
		MonoSingleton<DataSave>.inst.GameSave();
		
		Loading.SetActive(true);
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		yield return new WaitForSeconds(1.0f);
		async = Application.LoadLevelAsync(SceneName);
		yield return async;
	}
//###############################

//									Value Update

//###############################
	public void BtnX(){
		StartCoroutine("GoStore");
	}
	IEnumerator GoStore(){
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("StartLoading", "Store");
	}
	/// <summary>
	/// Does nothing when no spins remain, while a spin is running, or when Roullette1 is inactive.
	/// </summary>
	IEnumerator RouletteStart(){
		if(MonoSingleton<DataSave>.inst.RouletteCount <= 0){
			yield break;
		}
		
		if(spin){
			yield break;
		}
		if(Roullette1.activeSelf){
			StartCoroutine("RoulletSpinAudioPlayer");
			spin = true;
			MonoSingleton<DataSave>.inst.RouletteCount--;
			
			// The tens digit is hidden once the count drops below 10.
			if(MonoSingleton<DataSave>.inst.RouletteCount < 10){
				if(RCount[1].gameObject.activeSelf){
					RCount[1].gameObject.SetActive(false);
				}
			}
			int[] iProbability;
			
			// Each weight table sums to 10000, one weight per 45-degree slot in slot order. From
			// clear level 100 up, the table gives more weight to some slots and less to others.
			if(MonoSingleton<DataSave>.inst.ClearLevel >= 100){
				iProbability = new int[]{ 600,2000,1800,500,500,1800,1000,1800 };
			}else{
				iProbability = new int[]{ 1000,1500,1500,1000,1000,1500,1000,1500 };
			}
			int   iTotalProbability = 0;
			foreach (int iProb in iProbability) {
				iTotalProbability += iProb;
			}
	
			// Walks the running sum until the target falls below it. With the lower table and
			// target 2700, the sums run 1000, 2500, 4000, so index 2 is picked.
			int iTarget = Random.Range(0, iTotalProbability);
			
			int   iIndex = 0;
			
			iTotalProbability = 0;
			foreach (int iProb in iProbability) {
				iTotalProbability += iProb;
				if (iTarget < iTotalProbability) { break;}
				++iIndex;
			}
			
			Debug.Log("* Roulette, iTarget "+iTarget + ", Index " + iIndex);
				
				// Turns backwards 7 to 14 full turns, then lands between 22.5 degrees before and
				// 16.5 degrees after the slot centre at index × 45. For example, index 2 with
				// offset 20 gives 87.5 degrees modulo 360, which Reward maps back to slot 2.
				float fTargetAngle = -(360f*Random.Range(7,15)) + iIndex*45f + Random.Range(0f,39f) - 22.5f;
				
				float fRotateTime = Random.Range(2.5f,4f);
				
				LeanTween.rotateZ(RoulletteObject, fTargetAngle , fRotateTime).setEase(LeanTweenType.easeOutExpo);
				
				for(int i=0;i<RCount.Length;i++){
				LeanTween.scale(RCount[i].gameObject, new Vector3(2f,2f,1f), 0.2f).setLoopPingPong().setRepeat(2);
				}
				RCount[0].spriteId = RCount[0].GetSpriteIdByName(MonoSingleton<DataSave>.inst.RouletteCount%10 + "b");
				RCount[1].spriteId = RCount[1].GetSpriteIdByName(MonoSingleton<DataSave>.inst.RouletteCount/10 + "b");
				
				
				// The waits add up to the rotation time, so Reward reads the angle after the
				// easing has brought the wheel to rest.
				yield return new WaitForSeconds(fRotateTime-0.5f);
				StopCoroutine("RoulletSpinAudioPlayer");
				
				yield return new WaitForSeconds(0.5f);
				
				Reward();
				yield return new WaitForSeconds(1.5f);
				spin = false;
				// When the last spin is used, a player who already bought spins this visit is sent
				// to the Store; otherwise the purchase panel is shown.
				if(MonoSingleton<DataSave>.inst.RouletteCount <= 0){
					if(b_SpinPlus){
						StartCoroutine("GoStore");
					}else{
						SpinPlus.SetActive(true);
					}
				}
		}
	}
	/// <summary>
	/// With no network it shows an alert and returns without purchasing.
	/// </summary>
	void BuySpinCount(){
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert(string.Empty, StringBag.GetString("NETWORK_ERROR"), StringBag.GetString("CONFIRM"));
            return;
        }
		
		GoogleIAB.purchaseProduct("zensaro.ddung.7");
	}
	/// <summary>
	/// Sends a purchase log with the device identifier, order, product and clear level, then grants
	/// the spins.
	/// </summary>
	public void GetRoulettePurchased(string sProductID, string sOrderID){
		Hashtable cHash = new Hashtable();
		cHash.Add("LogType", "BuyRoulette");
		cHash.Add("UDID", SystemInfo.deviceUniqueIdentifier);
		cHash.Add("OrderID", sOrderID);
		cHash.Add("ProductID", sProductID);
		cHash.Add("Level", MonoSingleton<DataSave>.inst.ClearLevel);
		BraroRa.Utils.SendLog(cHash);

		GetRoullet();
	}
	/// <summary>
	/// Sets the count to 5 rather than adding to it; since 5 is one digit, only the units sprite is
	/// redrawn.
	/// </summary>
	public void GetRoullet(){
		b_SpinPlus = true;
		MonoSingleton<DataSave>.inst.RouletteCount = 5;
		RCount[0].spriteId = RCount[0].GetSpriteIdByName(MonoSingleton<DataSave>.inst.RouletteCount%10 + "b");
		SpinPlus.SetActive(false);
	}
	void Reward(){
		// Shifting the angle by 22.5 degrees and dividing by 45 turns each slot centred at k × 45
		// degrees into the range k to k + 1. An angle of 87.5 gives 110 / 45 ≈ 2.44, which is slot
		// 2.
		float fAngle = (RoulletteObject.transform.localEulerAngles.z+22.5f)%360/45;
		// The eight slots pay, in order: 3 ruby, 1000 coins, nothing, 5000 coins, 5 ruby, 3000
		// coins, 1 ruby, nothing. Each slot pulses its own BonusPanel entry.
		if(fAngle < 1){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteStop);
			}
			MonoSingleton<RubyInfo>.inst.RubyChange(3,false);
			MonoSingleton<RubyInfo>.inst.RubyMove(3, RoulletteObject.transform.position + new Vector3(0, 5, -5), MonoSingleton<RubyInfo>.inst.RubyObject.transform.position);
			LeanTween.scale(BonusPanel[0],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("paper"), RoulletteObject.transform.position.sYZ(10f, -10f), Quaternion.identity);
		}else if(fAngle < 2){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteStop);
			}
			MonoSingleton<MoneyInfo>.inst.MoneyChange(1000);
			StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(10, RoulletteObject.transform.position + new Vector3(0, 5, -5), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position));
			LeanTween.scale(BonusPanel[1],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("paper"), RoulletteObject.transform.position.sYZ(10f, -10f), Quaternion.identity);
		}else if(fAngle < 3){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteBomb);
			}
			LeanTween.scale(BonusPanel[2],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("poocloud"), RoulletteObject.transform.position.sZ(-10f), Quaternion.identity);
		}else if(fAngle < 4){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteStop);
			}
			MonoSingleton<MoneyInfo>.inst.MoneyChange(5000);
			StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(30, RoulletteObject.transform.position + new Vector3(0, 5, -5), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position + Vector3.back*2));
			LeanTween.scale(BonusPanel[3],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("paper"), RoulletteObject.transform.position.sYZ(10f, -10f), Quaternion.identity);
		}else if(fAngle < 5){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteStop);
			}
			MonoSingleton<RubyInfo>.inst.RubyChange(5,false);
			MonoSingleton<RubyInfo>.inst.RubyMove(5, RoulletteObject.transform.position + new Vector3(0, 5, -5), MonoSingleton<RubyInfo>.inst.RubyObject.transform.position + Vector3.back*2);
			LeanTween.scale(BonusPanel[4],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("paper"), RoulletteObject.transform.position.sYZ(10f, -10f), Quaternion.identity);
		}else if(fAngle < 6){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteStop);
			}
			MonoSingleton<MoneyInfo>.inst.MoneyChange(3000);
			StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(20, RoulletteObject.transform.position + new Vector3(0, 5, -5), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position + Vector3.back*2));
			LeanTween.scale(BonusPanel[5],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("paper"), RoulletteObject.transform.position.sYZ(10f, -10f), Quaternion.identity);
		}else if(fAngle < 7){
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteStop);
			}
			MonoSingleton<RubyInfo>.inst.RubyChange(1,false);
			MonoSingleton<RubyInfo>.inst.RubyMove(1, RoulletteObject.transform.position + new Vector3(0, 5, -5), MonoSingleton<RubyInfo>.inst.RubyObject.transform.position + Vector3.back*2);
			LeanTween.scale(BonusPanel[6],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("paper"), RoulletteObject.transform.position.sYZ(10f, -10f), Quaternion.identity);
		}else{
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(rouletteBomb);
			}
			LeanTween.scale(BonusPanel[7],new Vector3(1.5f,1.5f,1f), 0.4f).setRepeat(2).setLoopPingPong();
			Instantiate(Resources.Load("poocloud"), RoulletteObject.transform.position.sZ(-10f), Quaternion.identity);
		}
	}
}
