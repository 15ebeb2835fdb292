/*
 * Each time the object is enabled, it plays a short sequence: madam slides up, the text board
 * follows after 0.2 s, and the text slides in after 0.5 s. A sound plays at the start and again at
 * 0.5 s.
 */
using UnityEngine;

public class NoMatchItem : MonoBehaviour
{
    public GameObject madam;
    public GameObject TextBoard;
    public GameObject Text;

    public tk2dTextMesh NoMatchText;

    void OnEnable()
    {
        // The tk2d mesh renderer is hidden, and the message is shown through the child SysFontText
        // set to a fixed string.
        NoMatchText.GetComponent<Renderer>().enabled = false; // Hide
        NoMatchText.transform.FindChild("SYSFONT/TEXT").GetComponent <SysFontText>().Text = "沒有能移動的地方啦。";
        NoMatchText.Commit();
        // Madam이 위로 올라오는 모션
        LeanTween.moveLocalY(madam , -5.5f , 0.3f).setEase(LeanTweenType.linear);
        AudioPlay();
        // 화난 텍스트가 올라오는 모션
        LeanTween.moveLocalY(TextBoard, 0, 0.3f).setEase(LeanTweenType.linear).setDelay(0.2f);
        Invoke("AudioPlay" , 0.5f);
        LeanTween.moveLocalX(Text, 3.5f, 0.3f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
    }
    void AudioPlay()
    {
        // When b_SBGX is true, no sound plays. PlayOneShot lets the two calls overlap instead of
        // restarting the clip.
        if (!MonoSingleton<DataSave>.inst.b_SBGX)
            audio.PlayOneShot(audio.clip);
    }
}
