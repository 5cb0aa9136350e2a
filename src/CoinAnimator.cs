using UnityEngine;

/// <summary>
/// Flies spent coins from where they were spent to the coin counter, where they shrink away.
/// </summary>
public class CoinAnimator : MonoBehaviour
{
	public CoinAnimation coinPrefab;

	public void UseCoins(Vector3 from, int count)
	{
		for (int i = 0; i < count; i++)
		{
			CoinAnimation coin = Instantiate(coinPrefab, transform);
			coin.StartAnimation(from, transform.position, Vector3.one, Vector3.zero);
		}
	}
}
