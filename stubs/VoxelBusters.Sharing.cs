// Stand-in for the VoxelBusters share sheet (the device's): prints what is shared and reports the
// sheet finished (closed).
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eShareResult { CLOSED }
	public class ShareSheet { public string Text; }

	public class Sharing
	{
		public delegate void SharingCompletion(eShareResult result);

		public void ShowView(ShareSheet sheet, SharingCompletion onCompletion)
		{
			Host.Say("[공유] " + sheet.Text);
			onCompletion(eShareResult.CLOSED);
		}
	}
}
