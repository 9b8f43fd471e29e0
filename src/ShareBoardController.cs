using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Share board: shares the current quiz through the device's share sheet. Only a share started
/// from the board's own button raises OnFinishedShare once the sheet reports it finished.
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
		share(finishedSharing);
	}

	public void OnClickedCloseButton()
	{
		pad.SetEnabledBoard(BottomLayer.keyboard);
	}

	public void StartNativeShare()
	{
		share(_result => { });
	}

	private void share(Sharing.SharingCompletion _onCompletion)
	{
		ShareSheet _shareSheet = new ShareSheet();
		_shareSheet.Text = DBController.GetCurrentQuizInfo()["quiz"].AsString + " (아재개그 퀴즈)";
		NPBinding.Sharing.ShowView(_shareSheet, _onCompletion);
	}

	private void finishedSharing(eShareResult _result)
	{
		if (OnFinishedShare != null) OnFinishedShare();
	}
}
