// Stand-in for Unity's coroutine scheduling: null waits a frame, WaitForSeconds waits game time,
// a nested enumerator or Coroutine runs before the outer one goes on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float waitUntil;
		Coroutine waitFor;
		int steppedFrame = -1;

		internal Coroutine(IEnumerator routine)
		{
			stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine)
		{
			return stack.Contains(routine);
		}

		internal void Resume()
		{
			if (done || steppedFrame == Time.frameCount)
				return;
			steppedFrame = Time.frameCount;
			while (!done)
			{
				if (waitFor != null && !waitFor.done)
					return;
				waitFor = null;
				if (Time.time < waitUntil)
					return;
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					done = true;
					Debug.LogException(e);
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
						done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is WaitForSeconds)
				{
					waitUntil = Time.time + ((WaitForSeconds)yielded).seconds;
					return;
				}
				if (yielded is Coroutine)
				{
					waitFor = (Coroutine)yielded;
					continue;
				}
				if (yielded is IEnumerator)
				{
					stack.Push((IEnumerator)yielded);
					continue;
				}
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Yielding this waits a whole frame, as null does, unlike Unity, which resumes the routine at
	/// the end of the same frame.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
