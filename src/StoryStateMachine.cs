using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a view's story states one after another: each is initialized at Start, then entered, its
/// Logic run to the end and exited in turn; the current one is updated every frame.
/// </summary>
public abstract class StoryStateMachine : MonoBehaviour
{
	readonly Fiber fiber = new Fiber();
	StoryState[] states;
	StoryState current;

	protected abstract StoryState[] GetStates();

	void Start()
	{
		states = GetStates();
		foreach (StoryState state in states)
		{
			state.Initialize();
		}
		fiber.Start(Run());
	}

	IEnumerator Run()
	{
		foreach (StoryState state in states)
		{
			current = state;
			state.Enter();
			yield return state.Logic();
			current = null;
			state.Exit();
		}
	}

	void Update()
	{
		if (current != null)
		{
			current.Update();
		}
	}

	void OnDestroy()
	{
		fiber.Terminate();
		foreach (StoryState state in states)
		{
			state.Destroy();
		}
	}
}
