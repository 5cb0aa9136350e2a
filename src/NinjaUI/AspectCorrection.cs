namespace NinjaUI {

	/// <summary>
	/// How content is scaled into a container. Fit: whole content inside, aspect kept.
	/// </summary>
	public enum AspectCorrection {
		Fit
	}
}
