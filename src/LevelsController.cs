/*
 * Builds a swipeable set of level pages, fills each with a grid of pooled level buttons, and
 * tracks which page the swipe control shows. The saved page is stored 1-based and turned into the
 * 0-based swipe index, clamped at zero. Every frame the pages node slides by the smoothed swipe
 * value times the grid cell width, and when the page changes, the title, its localization key and
 * the background follow it. Choosing a button saves its level and page and moves forward to the
 * play menu.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelsController : MonoBehaviour {
	public GameObject[] pages;
	public UIGrid pagesNode;
	public int columns = 5;
	public int rows = 5;
	public Transform levelButtonPrefab;

	public float width = 0;
	public float height = 0;

	public SwipeControl swipeControl;

	public UICheckbox[] pageCounts;
	
	public string[] packs;
	public UILabel title;
	
	public Material[] backgrounds;

	/// <summary>
	/// Starts at -1 so the first Update after start or spawn always refreshes the title and
	/// background.
	/// </summary>
	private int currentPage = -1;

	private Transform pagesTransform;
	
	// Use this for initialization
	void Start () {
		
		swipeControl.startValue = PlayerPrefs.GetInt("current_page") - 1;
		swipeControl.currentValue = PlayerPrefs.GetInt("current_page") - 1;
		if(swipeControl.currentValue < 0) {
			swipeControl.currentValue = 0;
			swipeControl.startValue = 0;
		}
		
		swipeControl.Setup();
		
		pagesTransform = pagesNode.transform;
		for(int page = 0; page < pages.Length; page++) {
			GameObject go = pages[page];
			
			for(int i = 0; i < rows; i++) {
				for(int j = 0; j < columns; j++) {
					// Levels are numbered row by row from 1: row 1, column 2 of a 5-column grid
					// gives 1*5+2+1 = 8.
					Transform levelButton = NewLevelButton(i * columns + j + 1);
					levelButton.parent = go.transform.Find("LevelNode");
					// Centers each button in its cell: with width 500 and 5 columns, column 0 sits
					// at 50 - 250 = -200, and rows count downward from the top.
					levelButton.localPosition = new Vector3(width/columns * (j+0.5f) - width/2.0f, -height/rows * (i+0.5f) + height/2.0f, 0 );
					levelButton.GetComponent<LevelButton>().page = page + 1;
					levelButton.GetComponent<LevelButton>().level = i * columns + j + 1;
				}
			}
			
			
			
			go.GetComponent<PageController>().UpdateNodes();
		}
		
		
	}
	
	void Update() {
		pagesTransform.localPosition = new Vector3(-swipeControl.smoothValue * pagesNode.cellWidth, pagesTransform.localPosition.y, 0);
		pageCounts[swipeControl.currentValue].isChecked = true;
		if(currentPage != swipeControl.currentValue) {
			title.text = packs[swipeControl.currentValue];
			title.GetComponent<UILocalize>().key = packs[swipeControl.currentValue];
			title.GetComponent<UILocalize>().Refresh();
			currentPage = swipeControl.currentValue;
			UIController.Instance.ShowBackground(backgrounds[currentPage]);
		}
	}
	
	void SetLevels(int num) {
		
	}
	
	Transform NewLevelButton(int level) {
		Transform levelButton = PoolManager.Pools["Main"].Spawn(levelButtonPrefab);
		levelButton.GetComponentInChildren<UILabel>().text = level.ToString();
		// Input events on the button are forwarded to the swipe control, and its button message
		// goes to this controller.
		levelButton.GetComponent<UIForwardEvents>().target = swipeControl.gameObject;
		levelButton.GetComponent<UIButtonMessage>().target = gameObject;
		
		return levelButton;
	}
	
	void BackAction() {
		UIController.Instance.ShowBackwardUI("MainMenu");
	}
	
	void SelectAction(GameObject go) {
		// The level number is read back from the button's label text, which NewLevelButton set.
		PlayerPrefs.SetInt("current_level", int.Parse(go.transform.Find("Label").GetComponent<UILabel>().text));
		PlayerPrefs.SetInt("current_page", swipeControl.currentValue + 1);
		PlayerPrefs.Save();
		UIController.Instance.ShowForwardUI("PlayMenu");
	}
	
	void UpdatePages() {
		foreach(GameObject page in pages) {
			page.GetComponent<PageController>().UpdateNodes();
		}
	}
	
	void OnSpawned() {
		UpdatePages();
		swipeControl.currentValue = PlayerPrefs.GetInt("current_page") - 1;
		swipeControl.startValue = PlayerPrefs.GetInt("current_page") - 1;
		if(swipeControl.currentValue < 0) {
			swipeControl.currentValue = 0;
			swipeControl.startValue = 0;
		}
		swipeControl.Setup();
		UIController.Instance.PlayBeginMusic();
		currentPage = -1;
	}
	
	void OnShowForward() {
		transform.localPosition = new Vector3(768, 0, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0), false).Ease(EaseType.EaseInExpo));
	}
	
	void OnShowBackward() {
		transform.localPosition = new Vector3(-768, 0, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0), false).Ease(EaseType.EaseInExpo));
	}
	
	void OnDimissForward() {
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-768, 0), false).Ease(EaseType.EaseInExpo));
	}
	
	void OnDimissBackward() {
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(768, 0), false).Ease(EaseType.EaseInExpo));
	}
}
