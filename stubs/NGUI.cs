// Stand-in for NGUI, the Unity UI package the scripts use: its widgets, events and localization,
// only the members that are called. Events arrive as NGUI sends them: OnPress, OnDrag and OnClick.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
}

public class UICheckbox : MonoBehaviour {
	public Transform radioButtonRoot;
	bool state = true;

	// Checking one of a radio group unchecks the others.
	public bool isChecked {
		get { return state; }
		set {
			if (value && radioButtonRoot != null)
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>()) other.state = false;
			state = value;
		}
	}

	void OnClick() {
		if (radioButtonRoot == null || !state) isChecked = !state;
	}
}

public class UIGrid : MonoBehaviour {
	public float cellWidth;

	void Start() {
		int i = 0;
		foreach (Transform child in transform.children) child.localPosition = new Vector3(cellWidth * i++, 0);
	}
}

public class UILocalize : MonoBehaviour {
	public string key;
	static Dictionary<string, string> texts;

	// The text of key in the system's language, from the key = value file shipped for it.
	public string Value {
		get {
			if (texts == null) {
				texts = new Dictionary<string, string>();
				Stream file = typeof(UILocalize).Assembly.GetManifestResourceStream(Application.systemLanguage.ToString());
				foreach (string line in new StreamReader(file).ReadToEnd().Split('\n')) {
					string[] pair = line.Split('=', 2);
					if (pair.Length == 2) texts[pair[0].Trim()] = pair[1].Trim();
				}
			}
			return texts.TryGetValue(key, out string text) ? text : key;
		}
	}

	public void Refresh() { GetComponent<UILabel>().text = Value; }
}

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() { (target != null ? target : gameObject).SendMessage(functionName, gameObject); }
}

public class UIForwardEvents : MonoBehaviour {
	public GameObject target;

	void OnPress(bool pressed) { target.SendMessage("OnPress", pressed); }
	void OnDrag(Vector2 delta) { target.SendMessage("OnDrag", delta); }
	void OnClick() { target.SendMessage("OnClick"); }
}

public class UIEventListener : MonoBehaviour {
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go) {
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools {
	public static void PlaySound(AudioClip clip) {
		if (AudioListener.volume > 0) Debug.Log("sound: " + clip.name);
	}
}
