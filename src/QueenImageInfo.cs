using UnityEngine;

/// <summary>
/// On a queen combo's image: the queens it shows, coloured by the colour each clears, and the
/// sceptre the rays start from.
/// </summary>
public class QueenImageInfo : MonoBehaviour {
	public SkeletonAnimation[] queens;
	public Transform scepterTransform;

	public void SetQueenColor(MatchFlag color) {
		SetQueenColor(0, color);
	}

	public void SetQueenColor(int index, MatchFlag color) {
		queens[index].skeleton.SetSkin(color);
	}
}
