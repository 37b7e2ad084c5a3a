/*
 * Help screen that picks a Chinese or other-language background when shown, slides in from the
 * right and slides back out that way when dismissed.
 */
using UnityEngine;
using Holoville.HOTween;

public class HelpController : MonoBehaviour {
	public Material backgroundCN;
	public Material backgroundEN;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void BackAction() {
		UIController.Instance.ShowBackwardUI("MainMenu");
	}
	
	void OnSpawned() {
		
	}
	
	void OnShowForward() {	
		if(Application.systemLanguage == SystemLanguage.Chinese) {
			UIController.Instance.ShowBackground(backgroundCN);
		} else {
			UIController.Instance.ShowBackground(backgroundEN);
		}
		// Resets to 768 units right before each slide-in, so the tween starts off-screen.
		transform.localPosition = new Vector3(768, 0, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0), false).Ease(EaseType.EaseInExpo));
	}
	
	void OnDimissBackward() {
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(768, 0), false).Ease(EaseType.EaseInExpo));
	}
}
