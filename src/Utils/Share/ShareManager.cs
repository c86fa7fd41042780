using Fillwords.Models;
using Fillwords.Utils.Localization;

namespace Fillwords.Utils.Share
{
	public class ShareManager
	{
		private static ShareManager _instance;

		public static ShareManager Instance
		{
			get { return _instance ?? (_instance = new ShareManager()); }
		}

		/// <summary>
		/// Shares a request for help with the last active level through the device's share sheet.
		/// </summary>
		public void AskFriends()
		{
			int packId = PlayerSettings.Instance.LastActivePackId;
			DeviceShare.Share(string.Format(LocalizedStringHelper.Instance.LocalizedString("Share.AskFriends"),
				packId + 1, PlayerSettings.Instance.LastActiveLevelId(packId) + 1));
		}
	}
}
