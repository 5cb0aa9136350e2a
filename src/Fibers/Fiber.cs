using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Fibers {

	/// <summary>
	/// Runs a coroutine step by step. Yield null to wait a frame, an IEnumerator to run it nested,
	/// a WaitForSeconds to wait that much game time, and an OnExit to give the current enumerator
	/// a handler that runs when it ends, however it ends.
	/// </summary>
	public class Fiber {

		public delegate void OnExitHandler();

		/// <summary>
		/// Yielded to register the handler of the yielding enumerator. Each enumerator holds one
		/// handler; a later OnExit replaces the earlier one without running it.
		/// </summary>
		public class OnExit {
			internal readonly OnExitHandler handler;

			public OnExit(OnExitHandler handler) {
				this.handler = handler;
			}
		}

		private class Frame {
			public readonly IEnumerator routine;
			public OnExitHandler onExit;

			public Frame(IEnumerator routine) {
				this.routine = routine;
			}

			public void Exit() {
				OnExitHandler handler = onExit;
				onExit = null;
				if (handler != null) {
					handler();
				}
			}
		}

		private readonly FiberBucket bucket;
		private readonly List<Frame> stack = new List<Frame>();
		// Bumped by Start, Push and Terminate, so a Step that sees it change stops touching the stack.
		private int version;
		internal int steppedFrame = -1;

		public Fiber() : this(FiberBucket.Update) {
		}

		public Fiber(FiberBucket bucket) {
			this.bucket = bucket;
		}

		public Fiber(IEnumerator routine) : this(routine, FiberBucket.Update) {
		}

		public Fiber(IEnumerator routine, FiberBucket bucket) : this(bucket) {
			Start(routine);
		}

		public bool IsTerminated {
			get { return stack.Count == 0; }
		}

		/// <summary>
		/// Terminates what is running (its handlers run) and starts routine.
		/// </summary>
		public void Start(IEnumerator routine) {
			Terminate();
			Push(routine);
		}

		/// <summary>
		/// Runs routine on top of what is running; the rest resumes when it ends.
		/// </summary>
		public void Push(IEnumerator routine) {
			stack.Add(new Frame(routine));
			version++;
			if (bucket == FiberBucket.Update) {
				FiberUpdater.Add(this);
			}
		}

		public void Terminate() {
			if (stack.Count == 0) {
				return;
			}
			version++;
			// Detached first, so a handler may start this fiber again.
			Frame[] frames = stack.ToArray();
			stack.Clear();
			for (int i = frames.Length - 1; i >= 0; i--) {
				frames[i].Exit();
			}
		}

		public static void TerminateIfAble(Fiber fiber) {
			if (fiber != null) {
				fiber.Terminate();
			}
		}

		/// <summary>
		/// Runs the fiber up to its next wait. Returns false once it has ended.
		/// </summary>
		public bool Step() {
			steppedFrame = Time.frameCount;
			int startVersion = version;
			while (stack.Count > 0) {
				Frame frame = stack[stack.Count - 1];
				bool running;
				try {
					running = frame.routine.MoveNext();
				}
				catch {
					if (version == startVersion) {
						Terminate();
					}
					throw;
				}
				if (version != startVersion) {
					return stack.Count > 0;
				}

				if (!running) {
					stack.RemoveAt(stack.Count - 1);
					frame.Exit();
					if (version != startVersion) {
						return stack.Count > 0;
					}
					continue;
				}

				object yielded = frame.routine.Current;
				if (yielded == null) {
					return true;
				}
				OnExit onExit = yielded as OnExit;
				if (onExit != null) {
					frame.onExit = onExit.handler;
					continue;
				}
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null) {
					stack.Add(new Frame(nested));
					continue;
				}
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null) {
					stack.Add(new Frame(FiberHelper.Wait(SecondsOf(wait))));
					continue;
				}
				// Anything else waits one frame.
				return true;
			}
			return false;
		}

		private static FieldInfo secondsField;

		// Unity keeps the seconds of a WaitForSeconds in its only, non-public, float field.
		private static float SecondsOf(WaitForSeconds wait) {
			if (secondsField == null) {
				foreach (FieldInfo field in typeof(WaitForSeconds).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (field.FieldType == typeof(float)) {
						secondsField = field;
					}
				}
			}
			return (float)secondsField.GetValue(wait);
		}
	}
}
