/*
 * Shows a tutorial finger at the first point of a path, and hides it again while terminating its
 * fiber when stopped or when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Fibers;

public class TutorialFinger : MonoBehaviour
{

	public bool paused = false;
	public SkeletonAnimation spineAnim;
	
	public Fiber animFiber = new Fiber ();

	void OnDestroy ()
	{
		StopAnimation ();
	}

	public void StartAnimation (List<Vector3> path)
	{
		paused = false;
		gameObject.SetActive(true);
		transform.position = path[0];
	}

	public void StopAnimation ()
	{
		animFiber.Terminate ();
		gameObject.SetActive (false);
	}
}
