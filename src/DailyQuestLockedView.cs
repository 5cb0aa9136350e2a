/*
 * Explains that daily quests are locked. The label shows the required level, read from
 * DailyQuestConfig through the configuration manager.
 */
using Synetro;
using UnityEngine;

public class DailyQuestLockedView : UIView {

	[SerializeField] private UILabel description;

	protected override void ViewLoad(object[] parameters) {

		var requiredLevel = Director.Get<Synetro.ConfigurationManager>()
			.GetConfig<DailyQuestConfig>()
			.LevelRequiredForDailyQuests;

		var descriptionString = string.Format(L.Get("Daily Quests are locked until level {0}"), requiredLevel);

		description.text = descriptionString;
	}

	private void Dismiss(UIEvent e) {
		Close(0);
	}
}
