using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine run with its own temporary data folder.
public abstract class EngineTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		EngineHost.Reset(dataFolder, 1);
		// Flows queued by an earlier test would start after this test's flows, as they would not in a new process.
		object queue = typeof(Fibers.Flow).GetField("queue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		queue.GetType().GetMethod("Clear").Invoke(queue, null);
	}

	public void Dispose()
	{
		Directory.Delete(dataFolder, true);
	}
}
