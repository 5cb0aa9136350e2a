/*
 * An asset that holds display data for start boosters. The list is indexed by the integer value of
 * StartBoosterType, so list order must match enum order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class BoosterDatabase : ScriptableObject
{
	public List<BoosterInfo> startBoosters;

	public BoosterInfo GetStartBoosterInfo(StartBoosterType id)
	{
		return startBoosters[(int)id];
	}

	[Serializable]
	public class BoosterInfo
	{
		public string title;
		public string spriteName;
		public string description;
		public int unlockGiftAmount;
	}
}
