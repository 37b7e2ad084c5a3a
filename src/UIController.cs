using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class UIController : MonoBehaviour {
	public static UIController Instance;
	
	public Renderer background;
	public AudioSource music;
	public AudioClip beginMusic;
	
	private Transform current;
	
	void Awake() {
		Instance = this;
	}
	
	void Start() {
		ShowForwardUI("MainMenu");
	}
	
	public void ShowForwardUI(string name) {
		ShowUI(name, "OnDimissForward", "OnShowForward");
	}
	
	public void ShowBackwardUI(string name) {
		ShowUI(name, "OnDimissBackward", "OnShowBackward");
	}
	
	/// <summary>
	/// The current screen slides out and is despawned once its 0.5s slide is over; the named one is
	/// spawned from the pool and slides in.
	/// </summary>
	void ShowUI(string name, string dismissMessage, string showMessage) {
		if(current != null) {
			current.gameObject.SendMessage(dismissMessage);
			StartCoroutine(DespawnLater(current));
		}
		current = Spawn(name);
		current.gameObject.SendMessage(showMessage);
	}
	
	IEnumerator DespawnLater(Transform screen) {
		yield return new WaitForSeconds(0.5f);
		PoolManager.Pools["Main"].Despawn(screen);
	}
	
	Transform Spawn(string name) {
		SpawnPool pool = PoolManager.Pools["Main"];
		return pool.Spawn(pool.prefabs[name]);
	}
	
	/// <summary>
	/// A modal menu shows over the current screen, which hears of its dismissal.
	/// </summary>
	public void ShowModalUI(string name) {
		Spawn(name);
	}
	
	public void DismissModalUI(Transform modal) {
		PoolManager.Pools["Main"].Despawn(modal);
		current.gameObject.SendMessage("OnModalDismissed");
	}
	
	/// <summary>
	/// With the tween the new background grows in; without it, it shows at once.
	/// </summary>
	public void ShowBackground(Material material, bool tween = true) {
		background.material = material;
		if(tween) {
			background.transform.localScale = new Vector3(0f, 0f, 1f);
			HOTween.To(background.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)));
		}
	}
	
	/// <summary>
	/// The menus' music loops and isn't restarted while it plays.
	/// </summary>
	public void PlayBeginMusic() {
		if(music.clip != beginMusic || !music.isPlaying) {
			PlayBackgroundMusic(beginMusic, true);
		}
	}
	
	public void PlayBackgroundMusic(AudioClip clip, bool loop) {
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}
	
	public bool IsMusicPlaying() {
		return music.isPlaying;
	}
	
	/// <summary>
	/// Muting turns the listener down, so music and sounds go on unheard rather than stop.
	/// </summary>
	public bool IsMuted() {
		return AudioListener.volume == 0f;
	}
	
	public void SetMute(bool mute) {
		AudioListener.volume = mute ? 0f : 1f;
	}
}
