// Stand-in for HOTween (Holoville), the tween engine the scripts use: To() moves Vector3 fields of
// its target frame by frame, with loops and yoyo; every ease runs linear and ends exact.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core {
	public class PlugVector3 {
		internal Vector3 end;
		public PlugVector3(Vector3 endValue) { end = endValue; }
	}
}

namespace Holoville.HOTween {
	public enum EaseType { EaseInExpo, EaseOutExpo, EaseOutBounce }
	public enum LoopType { YoyoInverse }

	public class TweenParms {
		internal List<(string name, object end, bool relative)> props = new List<(string, object, bool)>();
		internal int loops = 1;
		internal bool yoyo;
		internal Action onComplete;

		public TweenParms Prop(string name, object endValue, bool isRelative = false) {
			props.Add((name, endValue, isRelative));
			return this;
		}

		public TweenParms Ease(EaseType ease) { return this; }

		public TweenParms Loops(int count, LoopType type) {
			loops = count;
			yoyo = type == LoopType.YoyoInverse;
			return this;
		}

		public TweenParms OnComplete(Action callback) {
			onComplete = callback;
			return this;
		}
	}

	// Runs the tweens from a hidden object of the scene, once a frame.
	public class HOTween : MonoBehaviour {
		class Tween {
			public object target;
			public float duration, time;
			public TweenParms parms;
			public FieldInfo[] fields;
			public Vector3[] from, to;
		}

		static List<Tween> tweens;

		public static void To(object target, float duration, TweenParms parms) {
			if (tweens == null) {
				tweens = new List<Tween>();
				new GameObject("HOTween").AddComponent<HOTween>();
			}
			Tween tween = new Tween { target = target, duration = duration, parms = parms };
			// Only public fields are looked up, so a property name gives a null FieldInfo here,
			// whereas HOTween also tweens properties such as Unity's localScale.
			tween.fields = parms.props.Select(p => target.GetType().GetField(p.name)).ToArray();
			tween.from = tween.fields.Select(f => (Vector3)f.GetValue(target)).ToArray();
			tween.to = parms.props.Select((p, i) => {
				Vector3 end = p.end is PlugVector3 plug ? plug.end : (Vector3)p.end;
				return p.relative ? tween.from[i] + end : end;
			}).ToArray();
			tweens.Add(tween);
		}

		void Update() {
			foreach (Tween tween in tweens.ToArray()) {
				TweenParms parms = tween.parms;
				tween.time = Math.Min(tween.time + Time.deltaTime, tween.duration * parms.loops);
				int loop = Math.Min((int)(tween.time / tween.duration), parms.loops - 1);
				float f = Math.Min(tween.time / tween.duration - loop, 1);
				if (parms.yoyo && loop % 2 == 1) f = 1 - f;
				for (int i = 0; i < tween.fields.Length; i++)
					tween.fields[i].SetValue(tween.target, f == 1 ? tween.to[i] : tween.from[i] + (tween.to[i] - tween.from[i]) * f);
				if (tween.time < tween.duration * parms.loops) continue;
				tweens.Remove(tween);
				if (parms.onComplete != null) parms.onComplete();
			}
		}
	}
}
