/// <summary>
/// Why a piece is hit. None is the default, for removals that no hit caused.
/// </summary>
public enum HitCause {
	None,
	Cluster,
	Splash,
	Power,
	Aftermath
}
