using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skydiving combo image: one bee per combo piece, busy or bomble, drops from above into a
/// row centred on the image.
/// </summary>
public class SkydivingFormationEffect : ComboPowerImage
{
	public enum BeeType
	{
		Busy,
		Bomble
	}

	public class Setup
	{
		public List<BeeType> beesInFormation;
	}

	public GameObject busyBeePrefab;
	public GameObject bombleBeePrefab;
	public float spacing = 150f;
	public float fallHeight = 1000f;
	public AnimationCurve fallCurve;

	public override IEnumerator AnimationLogic(object parameter)
	{
		List<BeeType> bees = ((Setup)parameter).beesInFormation;
		List<IEnumerator> falls = new List<IEnumerator>();
		for (int i = 0; i < bees.Count; i++)
		{
			GameObject bee = Instantiate(bees[i] == BeeType.Busy ? busyBeePrefab : bombleBeePrefab, transform);
			bee.SetLayerRecursively(gameObject.layer);
			Vector3 slot = Vector3.right * spacing * (i - (bees.Count - 1) * 0.5f);
			falls.Add(FiberAnimation.MoveLocalTransform(bee.transform, slot + Vector3.up * fallHeight, slot, fallCurve));
		}
		yield return FiberHelper.RunParallel(falls);
	}
}
