using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine run with its own temporary data folder.
public abstract class EngineTest : IDisposable
{
	protected class NoFlow : Fibers.Flow
	{
		protected override System.Collections.IEnumerator Logic()
		{
			yield break;
		}
	}

	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		EngineHost.Reset(dataFolder, 1);
		// The flow an earlier test left running ends, and the flows it queued are dropped, as in a
		// new process.
		Fibers.Flow.Start(new NoFlow());
		object queue = typeof(Fibers.Flow).GetField("queue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		queue.GetType().GetMethod("Clear").Invoke(queue, null);
		// Input that an earlier test turned off outside a flow comes back, as in a new process.
		typeof(NinjaUI.UICamera).GetField("disableCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
	}

	public void Dispose()
	{
		Directory.Delete(dataFolder, true);
	}
}
