/*
 * Drives one walking runway character that carries a mission board asking for a random number of
 * one randomly chosen piece type. An outside caller runs Walking as a coroutine: it starts the
 * idle eye loop, bobs the head and body, and slides the character to x = -20, showing and later
 * flipping and hiding the board. While the board is shown, each MissionCountDown call with a
 * matching item lowers MissionCount and redraws its digit sprites. At zero, MissionClear hides the
 * board, refreshes the roulette and hurries the character off, and both exits end in WalkingPlus,
 * which reports back to ModelWalking.
 */
using UnityEngine;
using System.Collections;

public class Model : MonoBehaviour {
	public GameObject	MissionBoard;
	public int			MissionCount;
	int					ObjectNum;
	public tk2dSprite	MissionObject;
	public tk2dSprite[]	MissionNumSprite;
	
	public tk2dSpriteAnimator	Eye;
	public tk2dSpriteAnimator	mouth;
	
	public GameObject	Head;
	public GameObject	ModelObject;
	
	public AudioClip	missionAudio;
	void Start(){
		// Integer Random.Range excludes its upper bound, so the count is 6 to 9.
		MissionCount = Random.Range(6,10);
		// ObjectNum indexes the active piece types and is the item number that MissionCountDown
		// must match.
		ObjectNum = Random.Range(0,MonoSingleton<ModelWalking>.inst.RGameSystem.NumOfActiveType);
		MissionObject.spriteId = MonoSingleton<ModelWalking>.inst.RGameSystem.pieceTypes[0].skin[ObjectNum].GetComponent<tk2dSprite>().spriteId;
		// Digit sprites are named by digit plus "g", so a count of 7 selects "7g"; index 0 is the
		// units digit and index 1 the tens digit.
		MissionNumSprite[0].spriteId = MissionNumSprite[0].GetSpriteIdByName(MissionCount%10 + "g");
		if(10 <= MissionCount){
			MissionNumSprite[1].gameObject.SetActive(true);
			MissionNumSprite[1].spriteId = MissionNumSprite[1].GetSpriteIdByName(MissionCount/10 + "g");
		}else{
			MissionNumSprite[1].gameObject.SetActive(false);
		}
	}	
	/// <summary>
	/// Runs once, started by MissionCountDown when the count reaches exactly zero.
	/// </summary>
	IEnumerator MissionClear(){
		// Sounds here and in MissionCountDown are skipped while DataSave.b_SBGX is set.
		if(!MonoSingleton<DataSave>.inst.b_SBGX){
			audio.Play();
		}
		
		LeanTween.rotateZ(Head, -4f,0.3f).setLoopPingPong();
		mouth.renderer.enabled = true;
		mouth.Play();
		Instantiate(Resources.Load("paper"), MissionObject.transform.position.sZ(50f), Quaternion.identity);
		yield return new WaitForSeconds(0.2f);
		MissionBoard.SetActive(false);
		MonoSingleton<ModelWalking>.inst.ReflashRoulette();
		
		// Cancels the tweens on this object, including the 20-second walk started in Walking, so
		// only the 1.5-second exit below carries the character to x = -20 and calls WalkingPlus.
		LeanTween.cancel(gameObject);
		LeanTween.moveX(gameObject, -20,1.5f).setOnComplete(WalkingPlus);
	}
	void WalkingPlus(){
		MonoSingleton<ModelWalking>.inst.WalkingModelCount++;
		MonoSingleton<ModelWalking>.inst.RunwayEnd();
	}
	/// <summary>
	/// Blinks forever once Walking starts it. Random.Range(0,3) yields 0, 1 or 2, so "Eye" plays
	/// one time in three and "Eye2" two times in three. The eye shows for 0.6 s, then stays hidden
	/// for 0.5 to 3 s.
	/// </summary>
	IEnumerator EyeEvent(){
		while(true){
			Eye.renderer.enabled = true;
			if(Random.Range(0,3) > 1){
				Eye.Play("Eye");
			}else{
				Eye.Play("Eye2");
			}
			yield return new WaitForSeconds(0.6f);
			Eye.renderer.enabled = false;
			yield return new WaitForSeconds(Random.Range(0.5f, 3f));
		}
	}
	/// <summary>
	/// Returns true only when the board is showing and item equals ObjectNum. The caller can use
	/// this to tell whether this character took the piece.
	/// </summary>
	public bool MissionCountDown(int item){
		if(MissionBoard.activeSelf == false){
			return false;
		}
		if(ObjectNum == item){
			MissionCount--;
			if(!MonoSingleton<DataSave>.inst.b_SBGX){
				audio.PlayOneShot(missionAudio);
			}
			LeanTween.scale(MissionObject.gameObject, Vector3.one*0.8f, 0.1f).setRepeat(2).setLoopPingPong();
			Instantiate(MonoSingleton<ModelWalking>.inst.pf_RunwayParticle, MissionObject.transform.position+ new Vector3(Random.Range(-3f,3f), Random.Range(-2f,1f), -1), Quaternion.identity);
			// While the count is still positive, both digits are redrawn. The tens sprite is
			// hidden below 10; for example, 8 shows only "8g".
			if(0 < MissionCount){
				if(10 <= MissionCount){
					MissionNumSprite[1].gameObject.SetActive(true);
					MissionNumSprite[1].spriteId = MissionNumSprite[1].GetSpriteIdByName(MissionCount/10 + "g");
				}else{
					MissionNumSprite[1].gameObject.SetActive(false);
				}
				MissionNumSprite[0].spriteId = MissionNumSprite[0].GetSpriteIdByName(MissionCount%10 + "g");
			}else if(MissionCount == 0){
				MonoSingleton<ModelWalking>.inst.ClearModelCount++;
				StartCoroutine(MissionClear());
			}
			return true;
		}else{
			return false;
		}
	}
	/// <summary>
	/// The board appears 2.5 s into the walk, is mirrored with its "Mission" child moved to x = 7
	/// at 12.5 s, and is hidden at 17 s, before the 20-second move ends.
	/// </summary>
	public IEnumerator Walking(){
		StartCoroutine("EyeEvent");
		
		LeanTween.moveLocalY(Head, -0.7f, 0.6f).setLoopPingPong();
		LeanTween.moveX(gameObject, -20, 20).setOnComplete(WalkingPlus);
		LeanTween.moveLocalY(ModelObject, -0.7f, 0.3f).setLoopPingPong();
		yield return new WaitForSeconds(2.5f);
		MissionBoard.SetActive(true);
		yield return new WaitForSeconds(10);
		MissionBoard.GetComponent<tk2dSprite>().scale = new Vector3(-1,1,1);
		MissionBoard.transform.FindChild("Mission").transform.localPosition = new Vector3(7,0,0);
		yield return new WaitForSeconds(4.5f);
		MissionBoard.SetActive(false);
	}
}
