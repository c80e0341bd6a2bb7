/*
 * Moves this transform between two pivot positions with a DOTween move, in world or local space as
 * localPosition selects. movedDirection records the last requested direction: 0 toward pivotFrom,
 * 1 toward pivotTo. switchMoving kills any running tween first so two moves never fight, then
 * heads the other way. Each finished move raises its UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class UGUI_MoveSelf : MonoBehaviour 
{
	public bool localPosition;
	public Transform pivotFrom;
	public Transform pivotTo;
	public Ease tweenEase = Ease.OutBack;
	public float duration = 0.3f;

	private int movedDirection;

	public UnityEvent onMoveFowardDone;
	public UnityEvent onMoveBackwardDone;

	void Start () 
	{
	}

	void OnEnable()
	{
	}

	void cancelTween()
	{
		if(DOTween.IsTweening(this.transform)) {
			DOTween.Kill(this.transform);
		}
	}


	public void switchMoving()
	{
		cancelTween();

		if(0 == movedDirection) {
			moveForward();
		}
		else {
			moveBackward();
		}
	}

	public void moveForward()
	{
		// Set before the tween starts, so a switch during the move reverses toward pivotFrom.
		movedDirection = 1;
		(localPosition ? transform.DOLocalMove(pivotTo.localPosition, duration, false) : transform.DOMove(pivotTo.position, duration, false))
				.SetEase(tweenEase)
				.OnComplete(movingForwardFinished);
	}

	public void moveBackward()
	{
		movedDirection = 0;
		(localPosition ? transform.DOLocalMove(pivotFrom.localPosition, duration, false) : transform.DOMove(pivotFrom.position, duration, false))
				.SetEase(tweenEase)
				.OnComplete(movingBackwardFinished);
	}

	void movingForwardFinished()
	{
		if(onMoveFowardDone != null) {
			onMoveFowardDone.Invoke();
		}
	}

	void movingBackwardFinished()
	{
		if(onMoveBackwardDone != null) {
			onMoveBackwardDone.Invoke();
		}
	}
}
