/// <summary>
/// Holds the game's fixed point values, move and time allowances, and thresholds, plus two
/// chain-scoring formulas. One gives the value of a single chain position; the other averages those
/// values over a group and rounds down to a multiple of CHAIN_LENGTH_FOR_PUNCHLINE.
/// </summary>
public static class GameConstants {
	public const int BLAST_ROCKET_POINTS = 500;
	public const int BLAST_BOMB_POINTS = 750;
	public const int BLAST_WIZARD_POINTS = 1000;
	public const int BASE_POINTS_CASCADED = 50;
	public const int POWERBEE_POINTS = 500;
	public const int BASE_POINTS_DRAGGED = 200;
	public const int PIECE_LONG_BONUS = 50;
	public const int PIECE_BONUS_EVERY_NTH = 3;
	public const int LENGTH_FOR_POWERBEE = 6;
	public const int POWERBEE_EVERY_NTH = 4;
	public const int POINTS_FOR_WEB = 50;
	public const int POINTS_FOR_BOMBS = 200;
	public const int POINTS_FOR_SLIME = 50;
	public const int POINTS_FOR_FLOWER = 500;
	public const int POINTS_FOR_WEB_SPIDER = 1000;
	public const int POINTS_FOR_SLUG = 1000;
	public const int POINTS_FOR_VOLCANO = 1000;
	public const int POINTS_FILLSPOT = 1000;
	public const int AFTERMATH_MULTIPLIER = 5;
	public const int NUM_MOVES_IN_CONTINUE = 5;
	public const int NUM_SECONDS_IN_CONTINUE = 15;
	public const int INTERVAL_FOR_FREE_POWERBEES = 12;
	public const int CHAIN_LENGTH_FOR_PUNCHLINE = 10;
	public const int INITIAL_LIVES = 5;

	/// <summary>
	/// Example: numInChain 7 gives 7/3 = 2 bonuses, so 200 + 2*50 = 300.
	/// </summary>
	public static int CalculateBaseChainPoints(int numInChain) {
		var numBonuses = numInChain / PIECE_BONUS_EVERY_NTH;
		return BASE_POINTS_DRAGGED + numBonuses * PIECE_LONG_BONUS;
	}

	/// <summary>
	/// Example: groupSize 4 sums positions 0 to 3 as 200+200+200+250 = 850. The average is 212.5,
	/// giving 21 punches, so the result is 210. A size of zero or less gives 0.
	/// </summary>
	public static int CalculateBaseChainPointsBBB(int groupSize) {
		if (groupSize > 0) {
			var sumPoints = 0;
			for (var member = 0; member < groupSize; member++)
				sumPoints += CalculateBaseChainPoints(member);

			var punchTimesValue = CHAIN_LENGTH_FOR_PUNCHLINE;
			var avgPoints = (float)sumPoints / groupSize;
			var howManyPunches = (int)(avgPoints / punchTimesValue);
			var punchPoints = howManyPunches * punchTimesValue;
			return punchPoints;
		}
		return 0;
	}
}
