// Stand-in for Unity's UnityEngine.AnimationCurve: keys evaluated with Unity's cubic Hermite, clamped outside the keys.
using System;

namespace UnityEngine {
	[Serializable]
	public class AnimationCurve {
		Keyframe[] m_Keys = new Keyframe[0];

		public AnimationCurve() {
		}

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		// A copy, as in Unity; setting sorts the keys by time.
		public Keyframe[] keys {
			get { return (Keyframe[])m_Keys.Clone(); }
			set {
				Keyframe[] k = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				for (int i = 1; i < k.Length; i++) {
					Keyframe key = k[i];
					int j = i - 1;
					for (; j >= 0 && k[j].time > key.time; j--)
						k[j + 1] = k[j];
					k[j + 1] = key;
				}
				m_Keys = k;
			}
		}

		public int length { get { return m_Keys.Length; } }

		// Returns the new key's index, or -1 if a key already sits at that time.
		public int AddKey(Keyframe key) {
			int i = 0;
			while (i < m_Keys.Length && m_Keys[i].time < key.time)
				i++;
			if (i < m_Keys.Length && m_Keys[i].time == key.time)
				return -1;
			Keyframe[] k = new Keyframe[m_Keys.Length + 1];
			Array.Copy(m_Keys, 0, k, 0, i);
			k[i] = key;
			Array.Copy(m_Keys, i, k, i + 1, m_Keys.Length - i);
			m_Keys = k;
			return i;
		}

		// Adds a key with smooth tangents worked out from its neighbours.
		public int AddKey(float time, float value) {
			int i = AddKey(new Keyframe(time, value));
			if (i < 0 || m_Keys.Length < 2)
				return i;
			float m;
			if (i == 0)
				m = Slope(m_Keys[0], m_Keys[1]);
			else if (i == m_Keys.Length - 1)
				m = Slope(m_Keys[i - 1], m_Keys[i]);
			else
				m = 0.5f * Slope(m_Keys[i - 1], m_Keys[i]) + 0.5f * Slope(m_Keys[i], m_Keys[i + 1]);
			m_Keys[i].inTangent = m;
			m_Keys[i].outTangent = m;
			return i;
		}

		static float Slope(Keyframe a, Keyframe b) {
			float dx = b.time - a.time;
			return dx != 0f ? (b.value - a.value) / dx : 0f;
		}

		public float Evaluate(float time) {
			int n = m_Keys.Length;
			if (n == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time)
				return m_Keys[n - 1].value;
			int i = 0;
			while (time >= m_Keys[i + 1].time)
				i++;
			Keyframe lhs = m_Keys[i], rhs = m_Keys[i + 1];
			float dx = rhs.time - lhs.time;
			float t = 0f, m0 = 0f, m1 = 0f;
			if (dx != 0f) {
				t = (time - lhs.time) / dx;
				m0 = lhs.outTangent * dx;
				m1 = rhs.inTangent * dx;
			}
			// An infinite tangent makes a step: hold the left key's value.
			if (float.IsInfinity(m0) || float.IsNaN(m0) || float.IsInfinity(m1) || float.IsNaN(m1))
				return lhs.value;
			float t2 = t * t;
			float t3 = t2 * t;
			float a = 2f * t3 - 3f * t2 + 1f;
			float b = t3 - 2f * t2 + t;
			float c = t3 - t2;
			float d = -2f * t3 + 3f * t2;
			return a * lhs.value + b * m0 + c * m1 + d * rhs.value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			if (timeStart == timeEnd)
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			if (timeStart == timeEnd)
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
