using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Share board: shares the current quiz through the device's share sheet and raises
/// OnFinishedShare once the sheet reports it finished.
/// </summary>
public class ShareBoardController : MonoBehaviour
{
	private PadController pad;

	public bool IsEnabledTouch { get; set; }

	public event System.Action OnFinishedShare;

	public void init(PadController _pad)
	{
		pad = _pad;
		setEnabled(false);
		IsEnabledTouch = true;
	}

	public void setEnabled(bool tIsEnabled)
	{
		gameObject.SetActive(tIsEnabled);
	}

	public void Open()
	{
		pad.SetEnabledBoard(BottomLayer.share);
	}

	public void OnClickedShareButton()
	{
		if (IsEnabledTouch == false) return;
		StartNativeShare();
	}

	public void OnClickedCloseButton()
	{
		pad.SetEnabledBoard(BottomLayer.keyboard);
	}

	public void StartNativeShare()
	{
		ShareSheet _shareSheet = new ShareSheet();
		_shareSheet.Text = DBController.GetCurrentQuizInfo()["quiz"].AsString + " (아재개그 퀴즈)";
		NPBinding.Sharing.ShowView(_shareSheet, finishedSharing);
	}

	private void finishedSharing(eShareResult _result)
	{
		if (OnFinishedShare != null) OnFinishedShare();
	}
}
