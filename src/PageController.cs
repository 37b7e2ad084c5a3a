/*
 * Shows a page's level grid or its lock overlay, depending on whether its feature is purchased,
 * and refreshes every level button when unlocked.
 */
using UnityEngine;

public class PageController : MonoBehaviour {
	public int page;
	public GameObject lockNode;
	public GameObject levelNode;
	public bool locked = false;
	public Material material;
	public string featureId;

	public void UpdateNodes() {
		locked = PJPlugin.IsPurchased(featureId) != 1;
		if(!locked) {
			levelNode.SetActiveRecursively(true);
			lockNode.SetActiveRecursively(false);
			LevelButton[] buttons = gameObject.GetComponentsInChildren<LevelButton>();
			foreach(LevelButton button in buttons) {
				button.UpdateButton();
			}
		} else {
			levelNode.SetActiveRecursively(false);
			lockNode.SetActiveRecursively(true);
		}
	}
	
	void UnlockAction() {
		// Passes this object's name as the target and OnPurchased as the message.
		PJPlugin.Purchase(featureId, name, "OnPurchased");
	}
	
	/// <summary>
	/// Rechecks the purchase state to redraw the page, then removes ads.
	/// </summary>
	void OnPurchased(string feature) {
		UpdateNodes();
		PJPlugin.RemoveAds();
	}
}
