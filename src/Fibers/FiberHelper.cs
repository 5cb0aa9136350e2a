using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers {

	public static class FiberHelper {

		public enum WaitFlag {
			None,
			StopOnMouseDown
		}

		/// <summary>
		/// Waits seconds of game time; Wait(0) doesn't wait at all. StopOnMouseDown ends the wait
		/// early when the left mouse button goes down.
		/// </summary>
		public static IEnumerator Wait(float seconds, WaitFlag flag = WaitFlag.None) {
			float elapsed = 0f;
			while (elapsed < seconds) {
				yield return null;
				if (flag == WaitFlag.StopOnMouseDown && Input.GetMouseButtonDown(0)) {
					yield break;
				}
				elapsed += Time.deltaTime;
			}
		}

		/// <summary>
		/// Runs all enumerators side by side, each on its own fiber, and ends when all have ended.
		/// Terminating the caller terminates them all.
		/// </summary>
		public static IEnumerator RunParallel(params IEnumerator[] enumerators) {
			Fiber[] fibers = new Fiber[enumerators.Length];
			for (int i = 0; i < enumerators.Length; i++) {
				fibers[i] = new Fiber(enumerators[i], FiberBucket.Manual);
			}
			yield return new Fiber.OnExit(() => {
				foreach (Fiber fiber in fibers) {
					fiber.Terminate();
				}
			});

			while (true) {
				bool running = false;
				foreach (Fiber fiber in fibers) {
					if (fiber.Step()) {
						running = true;
					}
				}
				if (!running) {
					yield break;
				}
				yield return null;
			}
		}

		public static IEnumerator RunParallel(List<IEnumerator> enumerators) {
			return RunParallel(enumerators.ToArray());
		}

		public static IEnumerator RunSerial(params IEnumerator[] enumerators) {
			foreach (IEnumerator e in enumerators) {
				yield return e;
			}
		}

		public static IEnumerator RunDelayed(float seconds, Action action) {
			yield return Wait(seconds);
			action();
		}
	}
}
