/*
 * Shows one level button as locked or playable from the saved progress count for its page.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public int page;
	public int level;
	public bool locked;
	public UILabel label;
	public UISprite sprite;
	public UISprite lockedSprite;

	void Start () {
	
	}
	
	public void UpdateButton() {
		int finished = PlayerPrefs.GetInt("level_progress_"+page);
		// With 3 finished, levels 1 to 4 open and 5 locks; no saved progress reads as 0, opening
		// only level 1.
		if(level > finished + 1) {
			locked = true;
		} else {
			locked = false;
		}
		if(locked) {
			collider.enabled = false;
			lockedSprite.gameObject.active = true;
			sprite.gameObject.active = false;
			label.gameObject.active = false;
		} else {
			collider.enabled = true;
			lockedSprite.gameObject.active = false;
			sprite.gameObject.active = true;
			label.gameObject.active = true;
		}
	}
}
