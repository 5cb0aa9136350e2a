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

		/// <summary>
		/// Starts even on an inactive object, where Unity refuses with an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			coroutines.Add(c);
			c.Resume();
			return c;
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
	}
}
