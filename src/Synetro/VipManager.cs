namespace Synetro {

	/// <summary>
	/// The VIP programme. Its membership is not part of this build, so no player is VIP.
	/// </summary>
	public class VipManager {

		static readonly VipManager instance = new VipManager();

		public static VipManager Instance {
			get { return instance; }
		}

		public bool UserIsVip() {
			return false;
		}
	}
}
