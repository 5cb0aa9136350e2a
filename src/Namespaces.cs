// Namespaces of the in-house framework that the game's files import (ScoreBar, ResolverSettings,
// PowerSpawnerBoosterLogic, ExtraMovesBoosterLogic, ClearSingleBoosterLogic, MainMapView, AfterMathBase)
// without taking anything from them; declared so that the imports resolve.
namespace Jumbo { }
namespace NinjaEvents { }
namespace NinjaTools { }
namespace Synetro.Splinx { }
namespace PuzzleGame.CoreAnimation { }
namespace WelteRel.Puzzle.Utils { }
