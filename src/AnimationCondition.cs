/*
 * Plays one animation clip on an assigned Animator, optionally after a delay and optionally for a
 * limited time, and reports how long the caller should wait. PlayAnimation picks one of three
 * paths and starts the matching coroutine. A stop event from the invention event manager sets a
 * flag that both coroutines check each frame, so they abandon their waits. Init must run before a
 * stop can be heard, and it subscribes only when a delay or a time limit is set.
 */
using UnityEngine;
using System.Collections;

public class AnimationCondition : Condition, Initable {

	public AnimationClip animationClip;
	public Animator animator;
	public float startAtTime;
	public float playForSeconds;

	private bool receivedStopEvent = false;

	private bool inited = false;

	private void Start() {
		Init();
	}

	/// <summary>
	/// Guarded by inited, so calling it from Start and from elsewhere subscribes the handler only
	/// once.
	/// </summary>
	public void Init()
	{
		if(!inited) {
			inited = true;
			if(startAtTime > 0f || playForSeconds > 0f) {
				InventionEventManager.Instance.stopInventionEvent += StopInventionEventHandler;
			}
		}
	}

	/// <summary>
	/// Returns false with length 0 when the animator or clip is missing. Example: startAtTime 2 and
	/// playForSeconds 3 give a length of 5. startAtTime 2 with no limit and a 4-second clip give 6.
	/// </summary>
	public bool PlayAnimation (out Animator animatorWithClip, out float animationLength)
	{
		// Reset so that a stop from an earlier run does not cancel this one.
		receivedStopEvent = false;
		animationLength = 0;
		animatorWithClip = animator;
		
		if (animator != null && animationClip != null) {
			
			if(startAtTime > 0f) {
				StartCoroutine(DelayedAnimatorPlayRoutine());
				if(playForSeconds > 0f) {
					animationLength = startAtTime + playForSeconds;
				} else {
					animationLength = startAtTime + animationClip.length;	
				}
				
				return true;
			} else if(playForSeconds > 0f) {
				StartCoroutine(PlayForSecondsRoutine());
				animationLength = playForSeconds;
				
				return true;
			} else {
				animator.Play(animationClip.name);
				animationLength = animationClip.length;
				
				return true;
			}
		}
		return false;
	}

	public void StopInventionEventHandler() {
		receivedStopEvent = true;
	}

	public IEnumerator DelayedAnimatorPlayRoutine()
	{
		float elapsedTime = 0f;
		// Adds up frame time until the delay passes or a stop arrives. A stop skips playback
		// entirely.
		while(!receivedStopEvent  && elapsedTime < startAtTime) {
			yield return null;
			elapsedTime += Time.deltaTime;
		}
	
		if(!receivedStopEvent) {
			if(playForSeconds > 0f) {
				StartCoroutine(PlayForSecondsRoutine());
			} else {
				animator.Play(animationClip.name);
			}
		} 
	}

	public IEnumerator PlayForSecondsRoutine()
	{
		animator.Play(animationClip.name);

		float elapsedTime = 0f;
		while(!receivedStopEvent  && elapsedTime < playForSeconds) {
			yield return null;
			elapsedTime += Time.deltaTime;
		}
		
		// Reaching the time limit switches the animator to a state named "Stopped". A stop event
		// instead notifies AnimationEvents on the animator's object, if it has one.
		if(!receivedStopEvent) {
			animator.Play("Stopped");
		} else {
			AnimationEvents animationEvents = animator.GetComponent<AnimationEvents>();
			if(animationEvents != null) {
				animationEvents.OnAnimationPlayedForSeconds();
			}
		}
	}
}
