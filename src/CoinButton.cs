using Synetro;
using UnityEngine;

/// <summary>
/// Shows the coins the player has. Refreshing can be paused while spent coins fly, so the total
/// drops together with them.
/// </summary>
public class CoinButton : MonoBehaviour
{
	public UILabel coins;

	private bool paused;

	public void PauseRefreshingCoins(bool pause)
	{
		paused = pause;
	}

	private void Update()
	{
		if (!paused)
		{
			coins.text = InventoryManager.Instance.GetAmount(InventoryItem.Coin).ToString();
		}
	}
}
