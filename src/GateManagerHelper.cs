/*
 * Gives the gate manager the main level database taken from the maps and levels bundle.
 */
using Synetro;

public class GateManagerHelper : GateManager.IGateDataProvider
{
	LevelDatabase GateManager.IGateDataProvider.LevelDatabase
	{
		get
		{
			return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>();
		}
	}
}
