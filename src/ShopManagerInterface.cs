/*
 * Plays the coin-spending step of a shop purchase. When the player can't afford the item, it opens
 * the shop view at the item's price and waits for it to close. Otherwise it plays a success sound
 * and, if the context is a GameObject or Component, animates coins leaving that object.
 */
using System.Collections;
using UnityEngine;

public class ShopManagerInterface : ShopManager.IShopManagerInterface
{
    void ShopManager.IShopManagerInterface.LogCoinsSpentToAnalytics(ShopItem shopItem, object context)
    {
    }

    IEnumerator ShopManager.IShopManagerInterface.TrySpendingCoins(bool canAfford, ShopItem shopItem, object context)
    {
        GameObject sender = context as GameObject;
        if (sender == null)
        {
            Component cmp = context as Component;
            if (cmp != null)
                sender = cmp.gameObject;
        }
        if (!canAfford)
        {
            // Polls each frame until the shop view reports a closing result. The coroutine itself
            // hands back no result.
            UIViewManager.UIViewState shopViewState = UIViewManager.Instance.ShowView<ShopView>(shopItem.CurrencyPrice);
            while (shopViewState.ClosingResult == null)
            {
                yield return null;
            }
        }
        else
        {
            SingletonAsset<UISetup>.Instance.purchaseSuccessful.Play();

            if (sender != null)
            {
                // Input stays blocked and the coin counter frozen for the whole 1 s animation. A
                // price above 1 flies five coins; a price of 1 or less flies one.
                UICamera.DisableInput();
                CurrencyOverlay currencyOverlay = UIViewManager.Instance.FindOverlay<CurrencyOverlay>();
                currencyOverlay.coinButton.PauseRefreshingCoins(true);
                yield return FiberHelper.Wait(0.4f);
                currencyOverlay.coinAnimator.UseCoins(sender.transform.position, shopItem.CurrencyPrice > 1 ? 5 : 1);
                yield return FiberHelper.Wait(0.6f);
                currencyOverlay.coinButton.PauseRefreshingCoins(false);
                UICamera.EnableInput();
            }
        }
    }

}
