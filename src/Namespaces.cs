// Namespaces of the in-house framework that first-commit files import (ScoreBar, ResolverSettings,
// PowerSpawnerBoosterLogic, ExtraMovesBoosterLogic, MainMapView, AfterMathBase)
// without taking anything from them; declared so that the imports resolve.
namespace Jumbo { }
namespace NinjaEvents { }
namespace NinjaTools { }
namespace Synetro.Splinx { }
namespace PuzzleGame.CoreAnimation { }
namespace WelteRel.Puzzle.Utils { }
