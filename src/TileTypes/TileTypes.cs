// Clusters.cs and ExtraMovesBoosterLogic.cs import this namespace; nothing in it is used.
namespace TileTypes {
}
