using NinjaEvents;
using NinjaTools;
using NinjaUI;
using UnityEngine;

/// <summary>
/// Holds only the booster data and the piece to spawn. It overrides nothing from BoosterLogic.
/// </summary>
public class PowerSpawnerBoosterLogic : BoosterLogic
{
    public BBBoosterMetaData boosterInfo;
    public PieceId pieceIdToSpawn;
}
