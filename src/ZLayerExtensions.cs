public static class ZLayerExtensions {

	/// <summary>
	/// The world z of a layer. The cameras look along +z, so each layer sits 10 units nearer the
	/// camera than the one before it.
	/// </summary>
	public static float Z(this ZLayer layer) {
		return (int)layer * -10f;
	}
}
