/*
 * Singleton asset holding named sets of in and out position and scale curves, looked up by name.
 */
using System;
using UnityEngine;

[SingletonAssetPath("Assets/[Database]/Resources/ViewAnimatorCurves.asset")]
public class ViewAnimatorCurves : SingletonAsset<ViewAnimatorCurves>
{
	[Serializable]
	public class Curve
	{
		public string name;

		public AnimationCurve In;

		public AnimationCurve Out;

		public AnimationCurve InScale;

		public AnimationCurve OutScale;
	}

	public ViewAnimatorCurves.Curve[] curves;

	public ViewAnimatorCurves.Curve GetCurve(string name)
	{
		// Linear, case-sensitive search; the first match wins and a missing name returns null.
		for (int i = 0; i < this.curves.Length; i++)
		{
			if (this.curves[i].name == name)
			{
				return this.curves[i];
			}
		}
		return null;
	}
}
