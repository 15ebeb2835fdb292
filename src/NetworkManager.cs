/*
 * Keeps one persistent network-failure popup with Retry and OK buttons. A caller passes two
 * callbacks to OpenNetworkFailPopup. Whichever button is tapped plays the click sound and shrinks
 * the popup. When the tween ends, the popup and backdrop are hidden and that button's callback
 * runs. Start looks up the children and fills in the labels, so the popup cannot be opened before
 * Start has run.
 */
using UnityEngine;
using System.IO.Compression;
using System.Security.Cryptography; 

using BraroRa;

public class NetworkManager : MonoSingleton< NetworkManager > {
	public delegate void Callback();

	/// <summary>
	/// These are replaced on each open, so a second open before a tap drops the first caller's
	/// callbacks.
	/// </summary>
	protected Callback cRetryCallback_ = null;
	protected Callback cOkCallback_ = null;

	protected GameObject cNetworkFailPopup_ = null;
	protected GameObject cBlackBack_ = null;

	private void Awake() {
		// This hides MonoSingleton's Awake, so its check is made here: a copy from a scene loaded
		// again goes.
		if (inst != this) {
			DestroyImmediate( gameObject );
			return;
		}
		DontDestroyOnLoad( gameObject );
	}

	private void Start() {
		cNetworkFailPopup_ = transform.Find("NetworkFailPopup").gameObject;
		cNetworkFailPopup_.SetActive(false);
		cNetworkFailPopup_.transform.localScale = Vector3.zero;
		cNetworkFailPopup_.transform.Find("RetryButton/Message/Text").GetComponent<SysFontText>().Text = Lang.Get("RETRY");
		cNetworkFailPopup_.transform.Find("OkButton/Message/Text").GetComponent<SysFontText>().Text = Lang.Get("OK_BUTTON");
		cNetworkFailPopup_.transform.Find("Message/Text").GetComponent<SysFontText>().Text = Lang.Get("NETWORK_FAIL");
		
		cBlackBack_ = transform.Find("BlackBack").gameObject;
		cBlackBack_.SetActive(false);
	}															

	public bool IsActive() {			// 활성화 확인,
		// This stays true through the close animation, until the tween's onComplete deactivates
		// the popup.
		if (cNetworkFailPopup_.activeSelf) {
			return true;
		}

		return false;
	}
	
	public void BackButtonClicked() {
	}

	public void OpenNetworkFailPopup(Callback cRetryCallback, Callback cOkCallback) {
		cRetryCallback_ = cRetryCallback;										   // 재시도 콜백
		cOkCallback_ = cOkCallback;												   // Ok 버튼 콜백
		
		OpenNetworkFailPopup();
	}

	private void NetworkFailPopupRetryClicked() {// 재시도 누르면
		MonoSingleton<DataSave>.inst.ClickaudioPlay();
		// The callback is captured when the tap happens, so a later open does not change what this
		// close runs.
		CloseNetworkFailPopup(cRetryCallback_);
	}

	private void NetworkFailPopupOkClicked() {// ok 누르면
		MonoSingleton<DataSave>.inst.ClickaudioPlay();
		CloseNetworkFailPopup(cOkCallback_);
	}

	private void OpenNetworkFailPopup() {// 네트워크 연결실패 팝업 띄우기
		cBlackBack_.SetActive(true);
		cNetworkFailPopup_.SetActive(true);
		// The tween grows the popup from zero scale, which is set in Start and left by each close.
		LTDescr cTween = LeanTween.scale( cNetworkFailPopup_, Vector3.one, 0.3f );
		cTween.setEase( LeanTweenType.easeOutBack );
		cTween.setUseEstimatedTime( true );
	}

	private void CloseNetworkFailPopup(Callback cCallback) {// 닫기 
		// A tap during the close animation replaces the earlier close and its callback.
		LeanTween.cancel( cNetworkFailPopup_ );
		LTDescr cTween = LeanTween.scale( cNetworkFailPopup_, Vector3.zero, 0.3f );
		cTween.setEase( LeanTweenType.easeInBack );
		cTween.setUseEstimatedTime( true );
		cTween.onComplete += delegate() {
			cBlackBack_.SetActive(false);
			cNetworkFailPopup_.SetActive(false);

			// A null callback just closes the popup.
			if (cCallback != null) {
				cCallback();
			}
		};
	}
}
