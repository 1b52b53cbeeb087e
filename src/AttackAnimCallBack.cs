/*
 * Relays the OnAttackComplete and OnAttackMotion calls to subscribers as events, raising each one
 * only when it has listeners.
 */
using UnityEngine;

public class AttackAnimCallBack : MonoBehaviour {
	public delegate void AttackAnimCallBackDelegate();
	public event AttackAnimCallBackDelegate OnAttackCompleteEvent;
	public event AttackAnimCallBackDelegate OnAttackMotionEvent;


	public void OnAttackComplete() {
		if (OnAttackCompleteEvent != null) {
			OnAttackCompleteEvent();
		}
	}

	public void OnAttackMotion() {
		if (OnAttackMotionEvent != null) {
			OnAttackMotionEvent();
		}
	}
}
