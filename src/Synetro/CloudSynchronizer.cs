using System;
using System.Collections;
using Fibers;

namespace Synetro {

	/// <summary>
	/// Syncs the player's settings with the cloud save and tells when a sync has finished: once as
	/// the game starts, so progress saved from another device is read back, and whenever asked. A
	/// sync asked for while one runs starts it again, so the latest settings are the ones sent.
	/// </summary>
	public class CloudSynchronizer {

		readonly Fiber syncFiber = new Fiber();

		public event Action OnSynchronized;

		public CloudSynchronizer() {
			SyncCloud();
		}

		public void SyncCloud() {
			syncFiber.Start(Sync());
		}

		IEnumerator Sync() {
			yield return UserSettingsManager.Instance.SyncUserSettingsCr();
			if (OnSynchronized != null) {
				OnSynchronized();
			}
		}
	}
}
