/// <summary>
/// The ranks of tournament, each joined with a ticket of its own.
/// </summary>
public enum TournamentRank
{
	Bronze,
	Silver,
	Gold,
}
