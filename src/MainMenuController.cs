/*
 * Main menu that mirrors the mute state on its sound checkbox, plays the menu music on spawn, and
 * sends its buttons to the level menu, help, sharing, mute and quit.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class MainMenuController : MonoBehaviour {
	public UICheckbox soundButton;
	
	public Material background;

	void StartAction() {
		UIController.Instance.ShowForwardUI("LevelMenu");
	}
	
	void OnSpawned() {
		soundButton.isChecked = !UIController.Instance.IsMuted();
		UIController.Instance.PlayBeginMusic();
	}
	
	void OnShowForward() {
		// On first show the background is set with the extra false argument, and the menu scales
		// up and then back over two yoyo loops.
		UIController.Instance.ShowBackground(background, false);
		HOTween.To(transform, 1.0f, new TweenParms().Prop("localScale", new PlugVector3(new Vector3(1.2f, 1.2f, 1f)), true).Ease(EaseType.EaseOutExpo).
								Loops(2, LoopType.YoyoInverse));
	}
	
	void OnShowBackward() {
		UIController.Instance.ShowBackground(background);
		transform.localPosition = new Vector3(-768, 0, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0), false).Ease(EaseType.EaseInExpo));
	}
	
	void OnDimissForward() {
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-768, 0), false).Ease(EaseType.EaseInExpo));
	}
	
	void OnDespawned() {
		
	}
	
	void MuteAction() {
		// Checked means sound on, so mute is set to the inverse of the checkbox.
		UIController.Instance.SetMute(!soundButton.isChecked);
	}
	
	void ShareAction() {
		PJPlugin.ShowShareMenu();
	}
	
	void HelpAction() {
		UIController.Instance.ShowForwardUI("HelpMenu");
	}
	
	void QuitAction() {
		Application.Quit();
	}
	
}
