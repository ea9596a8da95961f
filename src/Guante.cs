/*
 * Blinks a glove sprite on a loop while it is active. Start builds a paused DOTween sequence of
 * two quick fade-in, hold, fade-out pulses, followed by a 3 second wait. Its completion callback
 * restarts it for as long as activado is true.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class Guante : MonoBehaviour {

	const float changeTime = 0.03f;
	const float standTime = 0.5f;
	const float waitTime1 = 0.5f;
	const float waitTime2 = 3;

	bool activado;

	SpriteRenderer spriteRenderer;

	Sequence mySequence;

	// Use this for initialization
	void Start () {
	
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		 mySequence = DOTween.Sequence();


		mySequence.Append(spriteRenderer.DOColor(new Color(1,1,1,1), changeTime));
		mySequence.AppendInterval(standTime);

		mySequence.Append(spriteRenderer.DOColor(new Color(1,1,1,0), changeTime));
		mySequence.AppendInterval(waitTime1);
		
		mySequence.Append(spriteRenderer.DOColor(new Color(1,1,1,1), changeTime));
		mySequence.AppendInterval(standTime);

		mySequence.Append(spriteRenderer.DOColor(new Color(1,1,1,0), changeTime));
		mySequence.AppendInterval(waitTime2);
		
		mySequence.OnComplete(ContinueAnimation);
		
		// Without this, DOTween would kill the sequence once it finished, and Restart would have
		// nothing to replay.
		mySequence.SetAutoKill(false);
		
		mySequence.Pause();
	}

	public void ActivarGuante(){
	
		if(activado == false){
		
			activado = true;
			
			// Only the first call takes effect; the first blink starts 3 seconds later, unless
			// DesactivarGuante runs before then.
			Invoke("StartSequence", waitTime2);
		}
	}
	
	void StartSequence(){
	
		lock(this){
			if(activado){
				
				mySequence.Restart(true);
			}
		}
	}

	public void ContinueAnimation(){
	
		if(activado){
		
			mySequence.Restart(true);
		}
	}
	
	/// <summary>
	/// Only clears the flag: the pass already playing runs to its end and is not restarted.
	/// </summary>
	public void DesactivarGuante(){
		
		lock(this){
			
			activado = false;
		}
	}
}
