/*
 * Runs one puzzle level. ResetLevel reads the current page and level from PlayerPrefs, builds a 7
 * by 7 board with that level's puzzle and step budget, and slides the board in before unpausing
 * it. Each swap the board reports costs one step. Once the board is stable, Update ends the level
 * as a win when solved or a loss when no steps remain; both pause the board and show a modal whose
 * dismissal reloads a level or returns to the level menu.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameController : MonoBehaviour
{
	public UILabel title;
	public Board board;
	public UILabel stepLabel;
	public AudioClip[] musics;
	public AudioClip[] levelUpMusic;
	public AudioClip[] gameOverMusic;
	public AudioClip startMusic;
	public AudioClip resetSound;
	public UICheckbox soundButton;
	
	/// <summary>
	/// Remaining moves: set from level data by ResetLevel and lowered by one per swap.
	/// </summary>
	private int steps;
	
	public int Level {
		get;
		set;
	}
	
	public int Page {
		get;
		set;
	}
	
	void Start()
	{
		board.OnSwap = OnSwap;
		board.paused = true;
	}
	
	void Update()
	{	
		if(!UIController.Instance.IsMusicPlaying())
		{
			// Pages are counted from 1, so page 1 plays musics[0].
			UIController.Instance.PlayBackgroundMusic(musics[PlayerPrefs.GetInt("current_page") - 1], true);
		}
				
		if(!board.paused)
		{
			// Results are judged only on a settled board. Solved is tested before steps, so
			// finishing the puzzle with the last step counts as a win.
			if(board.IsStable)
			{
				board.touchEnabled = true;
				
				if(board.IsSolved())
				{
					GameWin();
				}
				else if(steps == 0)
				{
					GameLose();
				}
			}
			else
			{
				board.touchEnabled = false;
			}
		}
	}
	
	void OnSpawned()
	{		
		soundButton.isChecked = !UIController.Instance.IsMuted();
		// Parks the board one board height above its slot; ResetLevel tweens it down to the
		// origin.
		board.transform.localPosition = new Vector3(0f, board.height, 0f);
	}
	
	// Button action: Mute
	void MuteAction()
	{
		UIController.Instance.SetMute(!soundButton.isChecked);
	}
	
	void ResetLevel()
	{
		Level = PlayerPrefs.GetInt("current_level");
		Page = PlayerPrefs.GetInt("current_page");
			
		title.text = string.Format(title.GetComponent<UILocalize>().Value, Level);
		board.NewLevel(7, 7, GameData.Instance.GetLevelPuzzle(Page, Level));
		UpdateSteps(GameData.Instance.GetLevelStep(Page, Level));
		
		// The board stays paused until the slide completes, so Update cannot judge the new level
		// mid-animation.
		HOTween.To(board.transform, 0.5f, 
			new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f))
			.OnComplete(OnResetComplete)
		);
	}
	
	void OnResetComplete()
	{
		board.paused = false;
	}
	
	// Button action: Reset
	void ResetAction()
	{
		board.transform.localPosition = new Vector3(0f, board.height, 0f);
		
		ResetLevel();
		NGUITools.PlaySound( resetSound );
	}
		
	void GameWin()
	{
		board.paused = true;
		// Level now points at the next level, so the retry from OnModalDismissed loads that level
		// after a win, or the level menu past a pack's last level; after a loss it reloads the same one.
		Level++;
		PlayerPrefs.SetInt("current_level", Level);
		
		// Keeps the highest finished level per page: winning level 3 with progress 5 leaves it at
		// 5.
		int finished = PlayerPrefs.GetInt("level_progress_" + Page);
		if(Level - 1 > finished)
			PlayerPrefs.SetInt("level_progress_" + Page, Level - 1);
		
		
		PlayerPrefs.Save();
		
		Debug.Log("Solved!!!");
		UIController.Instance.ShowModalUI("ClearMenu");
				
		NGUITools.PlaySound( levelUpMusic[0] );
		
	}
	
	void GameLose()
	{
		board.paused = true;
		
		Debug.Log("Failed!!~~~");
		UIController.Instance.ShowModalUI("FailMenu");
		
		NGUITools.PlaySound( gameOverMusic[0] );
		NGUITools.PlaySound( gameOverMusic[1] );
	}
	
	void UpdateSteps(int s)
	{
		steps = s;
		// Pads to two digits, so 5 steps shows as "05".
		stepLabel.text = string.Format("{0:00}", steps);
	}
	
	void OnSwap()
	{
		UpdateSteps(steps - 1);
	}
	
	void OnModalDismissed()
	{
		// After a pack's last level is won, Level points past the pack: back to the level menu.
		if(GameData.Instance.IsLastLevel(Page, Level - 1))
			BackAction();
		else
			ResetLevel();	
	}
	
	void BackAction()
	{
		UIController.Instance.ShowBackwardUI("LevelMenu");
	}
	
	private System.Collections.IEnumerator OnShowForward()
	{
		transform.localPosition = new Vector3(768f, 0f, 0f);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseInExpo));
		
		// Waits out the 0.5 second slide before loading the level.
		yield return new WaitForSeconds(0.5f);
		UIController.Instance.PlayBackgroundMusic(startMusic, false);
		ResetLevel();

	}
	
	void OnShowBackward()
	{
		transform.localPosition = new Vector3(-768f, 0f, 0f);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseInExpo));
	}
	
	void OnDimissForward()
	{
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-768f, 0f, 0f)).Ease(EaseType.EaseInExpo));
	}
	
	void OnDimissBackward()
	{
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(768f, 0f, 0f)).Ease(EaseType.EaseInExpo));
		board.gameObject.SetActiveRecursively(false);
	}
	
}
