/*
 * Abstract component whose subclasses play a combo animation as a coroutine.
 */
using UnityEngine;
using System.Collections;

public abstract class ComboPowerImage : MonoBehaviour {
  public abstract IEnumerator AnimationLogic(object parameter);
}
