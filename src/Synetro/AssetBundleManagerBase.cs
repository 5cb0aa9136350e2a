namespace Synetro {

	/// <summary>
	/// The framework's side of the asset-bundle server: content that arrives in bundles.
	/// </summary>
	public abstract class AssetBundleManagerBase {

		/// <summary>
		/// The bundle a piece of content came in.
		/// </summary>
		public class AssetBundleInfo {
			public string Filename;
		}
	}
}
