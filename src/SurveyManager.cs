/*
 * Registers itself with the map's popup manager when constructed. Whenever the map asks for popups
 * and the survey server reports an unrewarded survey, it queues GiveReward. When that runs, it
 * takes the reward, adds each item to the inventory, then waits while the provider shows it.
 */
using System.Collections;
using PuzzleGame;
using Synetro;

/// <summary>
/// Gives the reward of a survey the player has finished, with the map's popups.
/// </summary>
public class SurveyManager : MapPopupManager.IMapPopup
{
	public interface ISurveyProvider
	{
		IEnumerator ShowRewards(SurveyRewardData reward);
	}

	readonly ISurveyProvider provider;

	public SurveyManager(ISurveyProvider provider)
	{
		this.provider = provider;
		MapPopupManager.Instance.RegisterPopupObject(this);
	}

	public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
	{
		if (SurveyServer.HasUnrewardedSurvey())
		{
			popupFlow.AddPopup(GiveReward());
		}
	}

	IEnumerator GiveReward()
	{
		SurveyRewardData reward = new SurveyRewardData { Package = new ItemPackage() };
		// The reward is taken from the server only when the queued popup runs, and its items reach
		// the inventory before the provider shows them.
		JsonSerializer.HashtableToObject(reward.Package, SurveyServer.TakeReward().hashtableFromJson());
		foreach (ItemAmount item in reward.Package.Items)
		{
			InventoryManager.Instance.Add(item.ItemId, item.Amount, "SurveyReward");
		}
		yield return provider.ShowRewards(reward);
	}
}
