using System;

namespace Synetro {

	/// <summary>
	/// Decides how a feature's state from another device (the cloud save) joins the local one.
	/// </summary>
	public static class FeatureMergeUtil {

		public enum MergeResult {
			TakeLocal,
			TakeOther,
			Merge
		}

		public class Result {
			public MergeResult MergeResult { get; set; }
		}

		/// <summary>
		/// The same run on both: Merge. Otherwise the run started last wins; when that is the other,
		/// its run and start date are taken here, and onResult takes the rest.
		/// </summary>
		public static void Merge<T>(T local, T other, Action<Result> onResult) where T : FeatureManager.IRunningFeaturePersistableState {
			var result = new Result { MergeResult = MergeResult.TakeLocal };
			if (local.RunningFeature.Equals(other.RunningFeature)) {
				result.MergeResult = MergeResult.Merge;
			} else if (other.ClientStartDate > local.ClientStartDate) {
				local.RunningFeature = other.RunningFeature;
				local.ClientStartDate = other.ClientStartDate;
				result.MergeResult = MergeResult.TakeOther;
			}
			onResult(result);
		}
	}
}
