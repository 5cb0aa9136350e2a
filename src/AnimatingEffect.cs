/*
 * Base component whose subclasses supply their animation coroutine through Animate.
 */
using System.Collections;
using UnityEngine;

public abstract class AnimatingEffect : MonoBehaviour
{
	public abstract IEnumerator Animate();
}
