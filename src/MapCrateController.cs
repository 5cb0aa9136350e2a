/*
 * Gathers every MapCrate under the main map's scroll panel, inactive ones included, when
 * constructed. It then applies refresh, hide, unlock and reveal calls to that fixed list.
 */
using System.Collections;
using System.Collections.Generic;

public class MapCrateController
{
	private readonly List<MapCrate> mapCrates;
	
	public MapCrateController(MainMapView mainMapView)
	{
		this.mapCrates = new List<MapCrate>(mainMapView.ScrollPanel.GetComponentsInChildren<MapCrate>(includeInactive: true));
	}

	public void RefreshMapCrates(bool wantProgressAnimation)
	{
		foreach (MapCrate mapCrate in mapCrates)
		{
			mapCrate.UpdateUI(wantProgressAnimation);
		}
	}

	public void HideAll()
	{
		foreach (MapCrate mapCrate in mapCrates)
		{
			mapCrate.Hide();
		}
	}

	public IEnumerator UnlockMapCrateAtLevel(LevelProxy levelProxy)
	{
		foreach (MapCrate crate in mapCrates)
		{
			// Matching crates play their unlock animation one after another; each crate is then
			// refreshed with the newest level counted.
			if (crate.ShowUntilLevelNumber == levelProxy.HumanNumber)
			{
				yield return crate.AnimateUnlocking();
			}

			crate.UpdateUI(notTheLatestLevel: false);
		}
	}

	public void TriggerRevealAnimationIfHidden()
	{
		if (UICamera.CurrentCamera == null)
		{
			return; // If the camera is not initialized.
		}

		foreach (MapCrate mapCrate in mapCrates)
		{
			// Viewport y is 0 at the bottom and 1 at the top, so crates in the lowest 30% of the
			// view are not revealed.
			if (UICamera.CurrentCamera.WorldToViewportPoint(mapCrate.transform.position).y > 0.3f)
			{
				mapCrate.Reveal();
			}
		}
	}
}
