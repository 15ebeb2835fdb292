/*
 * Counts down from 30 to 0, one value per second, on a two-digit sprite display, then starts
 * PoolGameManager's failure sequence.
 */
using UnityEngine;
using System.Collections;

public class PoolTimer : MonoBehaviour {
	public tk2dSprite[] Timer;
	int Count = 30;
	public IEnumerator CountDown()
	{
		while(Count>=0)
		{
			// Timer[0] shows the ones digit and Timer[1] the tens: for 25 they show match-clock-5
			// and match-clock-2.
			Timer[0].spriteId = Timer[0].GetSpriteIdByName("match-clock-"+Count%10);
			Timer[1].spriteId = Timer[1].GetSpriteIdByName("match-clock-"+Count/10);
			
			Count--;
			yield return new WaitForSeconds(1);
		}
		StartCoroutine(MonoSingleton<PoolGameManager>.inst.PoolFail());
	}
}
