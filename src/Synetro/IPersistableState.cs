namespace Synetro {

	/// <summary>
	/// A user settings part that merges the copy from the cloud into itself when settings are synced.
	/// </summary>
	public interface IPersistableState<T> {
		void MergeFromOther(T newState, T lastCloudState);
	}
}
