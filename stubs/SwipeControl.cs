// Stand-in for SwipeControl, a third-party Unity swipe script: a swipe left steps currentValue up,
// a swipe right steps it down, within 0..maxValue, and smoothValue eases toward it each frame.
using System;
using UnityEngine;

public class SwipeControl : MonoBehaviour {
	public int startValue;
	public int currentValue;
	public int maxValue;
	public float smoothValue;
	float swipe;

	public void Setup() { smoothValue = currentValue; }

	void OnPress(bool pressed) {
		if (pressed) swipe = 0;
		else if (Math.Abs(swipe) >= 100) currentValue = Math.Clamp(currentValue - Math.Sign(swipe), 0, maxValue);
	}

	void OnDrag(Vector2 delta) { swipe += delta.x; }

	void Update() { smoothValue += (currentValue - smoothValue) * Math.Min(1, Time.deltaTime * 10); }
}
