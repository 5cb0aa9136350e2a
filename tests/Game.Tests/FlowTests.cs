/*
 * Steps the engine one frame at a time to check the Flow life cycle. A flow's Logic advances one
 * yield per frame, and its OnExit runs when Logic ends or when another flow is started. A queued
 * flow starts in the same frame the current one finishes.
 */
using System.Collections;
using Fibers;
using UnityEngine;
using Xunit;

public class FlowTests : EngineTest
{
	private class CountingFlow : Flow
	{
		public int frames;
		public bool exited;

		protected override IEnumerator Logic()
		{
			// The exit callback is registered through a yield; the loop then counts one per
			// resumed step and stops after the third.
			yield return new Fiber.OnExit(() => exited = true);
			while (frames < 3)
			{
				frames++;
				yield return null;
			}
		}
	}

	[Fact]
	public void LogicRunsOverFramesThenOnExitRunsAndTheQueuedFlowStarts()
	{
		var first = new CountingFlow();
		var second = new CountingFlow();
		Flow.Start(first);
		Flow.Enqueue(second);
		Assert.Same(first, Flow.Current);
		Assert.Equal(0, first.frames);

		EngineHost.Frame();
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(3, first.frames);
		Assert.False(first.exited);
		Assert.Equal(0, second.frames);

		// The fourth frame ends first's Logic; second starts in the same step.
		EngineHost.Frame();
		Assert.True(first.exited);
		Assert.Same(second, Flow.Current);
		Assert.Equal(1, second.frames);

		for (int i = 0; i < 3; i++)
		{
			EngineHost.Frame();
		}
		Assert.True(second.exited);
		Assert.Null(Flow.Current);
	}

	[Fact]
	public void StartingAnotherFlowTerminatesTheRunningOneAndRunsItsOnExit()
	{
		var first = new CountingFlow();
		var second = new CountingFlow();
		Flow.Start(first);
		EngineHost.Frame();

		Flow.Start(second);
		Assert.True(first.exited);
		Assert.Same(second, Flow.Current);

		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(1, first.frames);
		Assert.Equal(2, second.frames);
		Assert.False(second.exited);
	}
}
