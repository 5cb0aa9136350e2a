/// <summary>
/// The boosters chosen on the level start view, in the order of their buttons.
/// </summary>
public enum StartBoosterType {
	Bomb,
	Magic,
	Beecasso
}
