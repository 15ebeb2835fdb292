/*
 * Runs a tap-to-climb pool minigame. A start button launches a spoken countdown, after which each
 * tube tap, arriving through AnimPlay, lifts the camera, plays splash feedback and pays out coin
 * tubes and distance markers as height thresholds are passed. PoolTimer's CountDown coroutine runs
 * alongside and starts PoolFail when it passes zero, while reaching camera height 2 ends the round
 * through PoolSuccess. b_GameOver gates input: it is true until the countdown ends and again once
 * either ending begins. Both endings wait 3.8 seconds, showing an interstitial partway through,
 * then leave through Option.Btn_Back.
 */
using UnityEngine;
using System.Collections;

public class PoolGameManager : MonoSingleton<PoolGameManager> {
	public tk2dSpriteAnimator DDUNG;
	public Renderer Water;
	float mf_Offset;
	bool MoveUp;

	public AudioClip WaterSoundEff;
	public ParticleSystem WaterSystem;
	public GameObject WaterParticleEFF;

	public GameObject Tube;

	public GameObject CameraObject;
	public GameObject StartBtnObject;
	public GameObject Black;
	public tk2dSprite SpriteCountDown;
	public GameObject StartCountDownObject;

	public AudioClip ReadyAudio;
	public AudioClip[] CountDownAudio;
	public AudioClip CheerClip;
	public AudioClip FailClip;

	/// <summary>
	/// Its CountDown coroutine is started and stopped by string name on this component, so that
	/// string must match the method name in PoolTimer.
	/// </summary>
	public PoolTimer m_PoolTimer;
	public Option m_Option;
	public GameObject RubyTube;

	float startTime;
	/// <summary>
	/// Blocks AnimPlay. It is set in Start, cleared only when the countdown finishes, and set again
	/// by either ending.
	/// </summary>
	bool b_GameOver;
	/// <summary>
	/// CoinTube[0], [1] and [2] each pay 50 once, when camera height reaches -20, -50 and -80
	/// respectively.
	/// </summary>
	public GameObject[] CoinTube;
	public GameObject Tuto;

	/// <summary>
	/// Nine distance markers, Dis[0] at height -90 up to Dis[8] at -10 in steps of 10, so the array
	/// needs at least nine entries.
	/// </summary>
	public GameObject[] Dis;
	public AudioClip disClip;
	/// <summary>
	/// b_audio1 to b_audio9 mark Dis[0] to Dis[8] as already announced, so each marker fires once.
	/// </summary>
	public bool b_audio1;
	public bool b_audio2;
	public bool b_audio3;
	public bool b_audio4;
	public bool b_audio5;
	public bool b_audio6;
	public bool b_audio7;
	public bool b_audio8;
	public bool b_audio9;
	public bool b_audio10;
	public AudioClip produce;

	/// <summary>
	/// Public end flag; unlike b_GameOver it stays false until an ending starts.
	/// </summary>
	public bool GameOver;

	public tk2dSprite StartBtnSprite;

	float timeInterval = 7.0f;
	void Start () {
		GameOver = false;
		// Keeps taps ignored until StartCountDown finishes.
		b_GameOver = true;
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("PoolGameScene");
		IgaworksUnityPluginAOS.Adbrix.retention("PoolGameScene");
		MonoSingleton<GoogleAnalytics>.inst.googleAnalytics.LogScreen("PoolGameScene");
		MonoSingleton<GoogleAnalytics>.inst.googleAnalytics.LogTiming(new TimingHitBuilder().SetTimingCategory("PoolGameScene"));

		StartBtnSprite.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		StartBtnSprite.spriteId = StartBtnSprite.GetSpriteIdByName(BraroRa.Lang.GetFileName("start",string.Empty));
	}
	
	void StartBtn() {
		MonoSingleton<AdmobManager>.inst.ResetAD();
		StartBtnObject.SetActive(false);
		MonoSingleton<DataSave>.inst.SwimTimer = 10800;
		LeanTween.moveLocalY(CameraObject,-100.0f,1.0f);
		StartCoroutine("StartCountDown");
	}

	IEnumerator StartCountDown()
	{
		if(!MonoSingleton<DataSave>.inst.b_SBGX)
			audio.PlayOneShot(ReadyAudio);
		// Waits the clip's full length even when sound is off, so the countdown timing does not
		// depend on b_SBGX.
		yield return new WaitForSeconds(ReadyAudio.length);
		SpriteCountDown.spriteId = SpriteCountDown.GetSpriteIdByName("003-3");
		StartCountDownObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		if(!MonoSingleton<DataSave>.inst.b_SBGX)
			audio.PlayOneShot(CountDownAudio[2]);
		LeanTween.scale(StartCountDownObject,Vector3.one.sXY(0.2f,0.2f),0.5f).setLoopPingPong().setRepeat(2);
		yield return new WaitForSeconds(1.0f);
		if(!MonoSingleton<DataSave>.inst.b_SBGX)
			audio.PlayOneShot(CountDownAudio[1]);
		LeanTween.scale(StartCountDownObject,Vector3.one.sXY(0.2f,0.2f),0.5f).setLoopPingPong().setRepeat(2);
		SpriteCountDown.spriteId = SpriteCountDown.GetSpriteIdByName("003-2");
		yield return new WaitForSeconds(1.0f);
		if(!MonoSingleton<DataSave>.inst.b_SBGX)
			audio.PlayOneShot(CountDownAudio[0]);
		LeanTween.scale(StartCountDownObject,Vector3.one.sXY(0.2f,0.2f),0.5f).setLoopPingPong().setRepeat(2);
		SpriteCountDown.spriteId = SpriteCountDown.GetSpriteIdByName("003-1");
		// From here the sprite moves with the camera as taps lift it.
		DDUNG.transform.parent = CameraObject.transform;
		yield return new WaitForSeconds(0.5f);
		MonoSingleton<AdmobManager>.inst.BannerOn();
		Tuto.SetActive(false);
		StartCountDownObject.SetActive(false);
		Black.SetActive(false);
		startTime = Time.time;
		b_GameOver = false;
		// Started by name on PoolTimer itself, which is what lets PoolSuccess stop it with
		// m_PoolTimer.StopCoroutine("CountDown").
		m_PoolTimer.StartCoroutine("CountDown");
	}

	void Update () {
		
	}
	
	/// <summary>
	/// Handles one tube tap. Below camera world height 2 it starts a lift of 0.5 units and tests
	/// every payout and marker threshold; at or above 2 it starts PoolSuccess, which sets
	/// b_GameOver before its first yield, so later taps return early. Thresholds are tested against
	/// the position before this tap's tween runs, so each reward fires on the first tap made at or
	/// above its height.
	/// </summary>
	public void AnimPlay() {
		if(b_GameOver)
			return;
		if(CameraObject.transform.position.y<2)
		{
			// If each 0.1 second tween finishes before the next tap, twenty taps separate
			// neighbouring markers that are 10 units apart.
			LeanTween.moveY(CameraObject, CameraObject.transform.position.y+0.5f, 0.1f);
			DDUNG.Play();
			if(!MonoSingleton<DataSave>.inst.b_SBGX)
				DDUNG.audio.Play();
			// The splash spawns 8 units below the sprite and is destroyed after one second.
			GameObject WTEFF = Instantiate(WaterParticleEFF,new Vector3(0,DDUNG.transform.position.y-8,0),WaterParticleEFF.transform.rotation) as GameObject;
			Destroy(WTEFF,1.0f);
			if(!MonoSingleton<DataSave>.inst.b_SBGX)
				audio.PlayOneShot(WaterSoundEff);

			// activeSelf serves as the paid-once check. The coin flight starts 6 units below the
			// threshold, at -86 for -80.
			if(CameraObject.transform.position.y>=-80 && CoinTube[2].activeSelf)
			{
				CoinTube[2].SetActive(false);
				MonoSingleton<MoneyInfo>.inst.MoneyChange(50);
				StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(10, new Vector3(0,-86,MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.z-5), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position+Vector3.back*5));
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(produce);
			}
			if(CameraObject.transform.position.y>=-50 && CoinTube[1].activeSelf)
			{
				CoinTube[1].SetActive(false);
				MonoSingleton<MoneyInfo>.inst.MoneyChange(50);
				StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(10, new Vector3(0,-56,MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.z-5), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position+Vector3.back*5));
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(produce);
			}
			if(CameraObject.transform.position.y>=-20 && CoinTube[0].activeSelf)
			{
				CoinTube[0].SetActive(false);
				MonoSingleton<MoneyInfo>.inst.MoneyChange(50);
				StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(10, new Vector3(0,-26,MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.z-5), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position+Vector3.back*5));
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(produce);
			}

			// The marker checks are independent, so a tap that finds the camera past several
			// unfired heights fires all of them at once.
			if(CameraObject.transform.position.y>=-90 && !b_audio1)
			{
				b_audio1 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[0],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-80 && !b_audio2)
			{
				b_audio2 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[1],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-70 && !b_audio3)
			{
				b_audio3 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[2],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-60 && !b_audio4)
			{
				b_audio4 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[3],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-50 && !b_audio5)
			{
				b_audio5 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[4],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-40 && !b_audio6)
			{
				b_audio6 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[5],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-30 && !b_audio7)
			{
				b_audio7 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[6],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-20 && !b_audio8)
			{
				b_audio8 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[7],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
			if(CameraObject.transform.position.y>=-10 && !b_audio9)
			{
				b_audio9 = true;
				if(!MonoSingleton<DataSave>.inst.b_SBGX)
					audio.PlayOneShot(disClip);
				LeanTween.scale(Dis[8],Vector3.one*1.5f,0.2f).setLoopPingPong().setLoopCount(2);
			}
	
			StartCoroutine(OffsetChange());
		}
		else
			StartCoroutine(PoolSuccess());
	}

	/// <summary>
	/// Restarted on every tap, so an earlier run can clear MoveUp before a later tap's 0.3 seconds
	/// have passed.
	/// </summary>
	IEnumerator OffsetChange()
	{
		MoveUp = true;
		yield return new WaitForSeconds(0.3f);
		MoveUp = false;
	}

	/// <summary>
	/// Started by PoolTimer, and run on that component, when its count passes zero. Setting
	/// b_GameOver stops taps from reaching PoolSuccess, so only one ending runs per round.
	/// </summary>
	public IEnumerator PoolFail()
	{
		GameOver = true;
		b_GameOver = true;
		IgaworksUnityPluginAOS.Adbrix.buy("MINIGAME_PoolGameFail");
		if(!MonoSingleton<DataSave>.inst.b_SBGX)
			audio.PlayOneShot(FailClip);
		// Same exit timing as PoolSuccess: 2.8 seconds for the sound, then the interstitial, then
		// 1 more second before leaving.
		yield return new WaitForSeconds(2.8f);
		MonoSingleton<AdmobManager>.inst.AdmobInterstitial();
		yield return new WaitForSeconds(1.0f);
		m_Option.Btn_Back();
	}

	IEnumerator PoolSuccess()
	{
		MonoSingleton<DataSave>.inst.iGainDollEventPoint_ = 10;
		MonoSingleton<DataSave>.inst.SwimTimer = 10800;
		GameOver = true;
		// Without this, the timer would keep running and start PoolFail after the win.
		m_PoolTimer.StopCoroutine("CountDown");
		if(!MonoSingleton<DataSave>.inst.b_SBGX)
			audio.PlayOneShot(CheerClip);
		RubyTube.SetActive(false);
		b_GameOver = true;
		IgaworksUnityPluginAOS.Adbrix.buy("MINIGAME_PoolGameClear");
		
		MonoSingleton<RubyInfo>.inst.FastRubyChange(2,false,string.Empty,string.Empty);
		// Rubies fly from 2 units above the sprite toward the ruby counter's position.
		MonoSingleton<RubyInfo>.inst.RubyMove(2, new Vector3(0,DDUNG.transform.position.y+2,MonoSingleton<RubyInfo>.inst.RubyObject.transform.position.z-25), MonoSingleton<RubyInfo>.inst.RubyObject.transform.position.pZ(-25));

		yield return new WaitForSeconds(2.8f);
		MonoSingleton<AdmobManager>.inst.AdmobInterstitial();
		yield return new WaitForSeconds(1.0f);
		m_Option.Btn_Back();
	}

	void OnEnable()
	{
		// Both branches show the start button; an interstitial is requested only when a network is
		// reachable.
		if(Application.internetReachability!=NetworkReachability.NotReachable)
		{
			MonoSingleton<AdmobManager>.inst.AdmobInterstitial();
			StartBtnObject.SetActive(true);
		}
		else
			StartBtnObject.SetActive(true);
	}

	void OnDisable()
	{
		// Closes the banner opened at the end of the countdown and resets ad state, as StartBtn
		// also does.
		MonoSingleton<AdmobManager>.inst.BannerClose();
		MonoSingleton<AdmobManager>.inst.ResetAD();
		
	}


}
