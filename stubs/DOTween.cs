// Stand-in for the DOTween library (DG.Tweening), not served by NuGet: a small tween engine run by
// the host's frame loop. Values move linearly; OnComplete runs when a tween ends.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	public abstract class Tween {
		internal object m_Target;
		internal float m_Delay, m_Elapsed;
		internal int m_Loops = 1, m_Loop;
		internal LoopType m_LoopType;
		internal TweenCallback m_OnComplete;
		internal bool m_Killed, m_Done;

		/// <summary>Length of one loop, without the delay.</summary>
		internal abstract float Length { get; }
		internal float Span { get { return m_Delay + Length * Math.Max (m_Loops, 1); } }

		/// <summary>Moves to a time from this tween's start, delay included; true once it has ended.</summary>
		internal bool Seek (float time) {
			if (m_Done) return true;
			float t = time - m_Delay;
			if (t < 0f) return false;
			int loop = Length > 0f ? (int)(t / Length) : m_Loops;
			bool done = m_Loops >= 0 && loop >= m_Loops;
			if (done) loop = m_Loops - 1;
			if (loop != m_Loop) {
				if (m_LoopType == LoopType.Restart) Restart ();
				m_Loop = loop;
			}
			float f = done ? 1f : (t - loop * Length) / Length;
			Apply (m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - f : f);
			if (done) {
				m_Done = true;
				if (m_OnComplete != null) m_OnComplete ();
			}
			return done;
		}

		internal abstract void Apply (float f);
		internal virtual void Restart () { }
	}

	public class Tweener : Tween {
		internal float m_Duration;
		internal Func<Action<float>> m_Begin;
		Action<float> m_Set;

		internal override float Length { get { return m_Duration; } }
		internal override void Apply (float f) {
			if (m_Set == null) m_Set = m_Begin ();
			m_Set (f);
		}
	}

	public class Sequence : Tween {
		internal List<Tween> m_Items = new List<Tween> ();

		internal override float Length { get { return m_Items.Sum (i => i.Span); } }
		internal override void Apply (float f) {
			float time = f * Length;
			foreach (Tween item in m_Items) {
				item.Seek (time);
				time -= item.Span;
			}
		}
		internal override void Restart () {
			Apply (1f);
			foreach (Tween item in m_Items) {
				item.m_Done = false;
				item.m_Loop = 0;
				item.Restart ();
			}
		}

		public Sequence Append (Tween t) {
			DOTween.s_Running.Remove (t);
			m_Items.Add (t);
			return this;
		}
	}

	public static class DOTween {
		internal static List<Tween> s_Running = new List<Tween> ();

		public static DG.Tweening.Sequence Sequence () { return Add (new DG.Tweening.Sequence ()); }

		internal static T Add<T> (T t) where T : Tween {
			s_Running.Add (t);
			return t;
		}

		internal static void Tick (float dt) {
			foreach (Tween t in s_Running.ToArray ()) {
				t.m_Elapsed += dt;
				if (t.m_Killed || t.Seek (t.m_Elapsed)) s_Running.Remove (t);
			}
		}

		internal static Tweener To (object target, float duration, Func<Action<float>> begin) {
			return Add (new Tweener { m_Target = target, m_Duration = duration, m_Begin = begin });
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove (this Transform t, Vector3 end, float duration, bool snapping = false) {
			return DOTween.To (t, duration, () => {
				Vector3 start = t.position;
				return f => {
					Vector3 p = Vector3.LerpUnclamped (start, end, f);
					t.position = snapping ? new Vector3 (Mathf.RoundToInt (p.x), Mathf.RoundToInt (p.y), Mathf.RoundToInt (p.z)) : p;
				};
			});
		}

		public static Tweener DOScale (this Transform t, Vector3 end, float duration) {
			return DOTween.To (t, duration, () => {
				Vector3 start = t.localScale;
				return f => t.localScale = Vector3.LerpUnclamped (start, end, f);
			});
		}

		public static Tweener DORotate (this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) {
			return DOTween.To (t, duration, () => {
				Vector3 start = t.localEulerAngles;
				return f => t.localEulerAngles = Vector3.LerpUnclamped (start, end, f);
			});
		}

		public static Tweener DOFade (this SpriteRenderer r, float end, float duration) {
			return DOTween.To (r, duration, () => {
				float start = r.color.a;
				return f => r.color = new Color (r.color.r, r.color.g, r.color.b, start + (end - start) * f);
			});
		}

		public static Tweener DOFade (this CanvasGroup g, float end, float duration) {
			return DOTween.To (g, duration, () => {
				float start = g.alpha;
				return f => g.alpha = start + (end - start) * f;
			});
		}

		public static int DOKill (this Component target) {
			Tween[] killed = DOTween.s_Running.Where (t => t.m_Target == (object)target).ToArray ();
			foreach (Tween t in killed) t.m_Killed = true;
			return killed.Length;
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetLoops<T> (this T t, int loops, LoopType loopType) where T : Tween {
			t.m_Loops = loops;
			t.m_LoopType = loopType;
			return t;
		}
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
		public static T SetTarget<T> (this T t, object target) where T : Tween { t.m_Target = target; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
	}
}
