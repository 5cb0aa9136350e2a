using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers {

	/// <summary>
	/// Steps every running Update-bucket fiber once a frame. Lives on a hidden GameObject that is
	/// created when the first such fiber starts and survives scene loads.
	/// </summary>
	internal class FiberUpdater : MonoBehaviour {

		private static FiberUpdater instance;

		private readonly List<Fiber> fibers = new List<Fiber>();

		public static void Add(Fiber fiber) {
			if (instance == null) {
				GameObject go = new GameObject("FiberUpdater");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FiberUpdater>();
			}
			if (!instance.fibers.Contains(fiber)) {
				instance.fibers.Add(fiber);
			}
		}

		private void Update() {
			int frame = Time.frameCount;
			// A copy, because stepping starts and ends fibers. Fibers started during this pass were
			// stepped by their starter or wait for the next frame.
			foreach (Fiber fiber in fibers.ToArray()) {
				// Skips a fiber already stepped this frame, e.g. by FiberRunner.Run.
				if (fiber.IsTerminated || fiber.steppedFrame == frame) {
					continue;
				}
				try {
					fiber.Step();
				}
				catch (Exception e) {
					// As with Unity's coroutines, a failing fiber ends and the others keep running.
					Debug.LogException(e);
				}
			}
			fibers.RemoveAll(f => f.IsTerminated);
		}
	}
}
