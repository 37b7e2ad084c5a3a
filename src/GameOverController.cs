/*
 * Drops the game-over logo in with a bouncing tween each time it spawns, and retry dismisses this
 * modal view.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameOverController : MonoBehaviour {
	public Transform logo;
	
	void OnSpawned() {
		logo.localPosition = new Vector3(0, 1024, 0);
		HOTween.To(logo, 1, new TweenParms().Prop("localPosition", new Vector3(0, 178), false).Ease(EaseType.EaseOutBounce));
	}
	
	void RetryAction() {
		UIController.Instance.DismissModalUI(transform);
	}
}
