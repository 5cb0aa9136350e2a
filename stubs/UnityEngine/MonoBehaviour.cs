// Stand-in for Unity's UnityEngine.MonoBehaviour: its messages are called by Lifecycle and EngineHost.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			coroutines.Add(c);
			c.Resume();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.Runs(routine))
					c.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines)
				c.done = true;
			coroutines.Clear();
		}

		internal void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				c.Resume();
			coroutines.RemoveAll(c => c.done);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
