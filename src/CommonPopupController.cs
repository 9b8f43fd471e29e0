using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single shared popup reached through Instance; only one message can be shown at a time.
/// </summary>
public class CommonPopupController : MonoBehaviour 
{
	[SerializeField] Text		messageText;
	[SerializeField] Button		closeButton;
	[SerializeField] Button		yesButton;

	public System.Action	OnClickedYesAction;

	public static CommonPopupController Instance = null;

	public void Init ()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	void OnDestroy ()
	{
		Instance = null;
	}
		
	public void OnClickedClose ()
	{
		Close();
		// Clears the yes handler so a later confirm-only popup cannot trigger a stale action.
		OnClickedYesAction = null;
	}

	public void OnClickedYes ()
	{
		Close();
		// Close runs first, so a handler that opens this popup again pushes a fresh back action;
		// the action is cleared before it runs, so a yes action that handler sets is kept.
		System.Action tYesAction = OnClickedYesAction;
		OnClickedYesAction = null;
		tYesAction();
	}

	/// <summary>
	/// With _isComfirm true only a centred close button shows; false shows yes and close side by
	/// side at ±142.
	/// </summary>
	public void Open (string tMessage, bool _isComfirm = true)		
	{
		// Back key calls Close without clearing OnClickedYesAction.
		BackKeyController.Instance.AddBackButtonAction(Close);

		messageText.text = tMessage;	
		gameObject.SetActive(true);

		if (_isComfirm)
		{
			yesButton.gameObject.SetActive(false);
			closeButton.gameObject.SetActive(true);
			closeButton.transform.localPosition = new Vector2(0, -191);
		}
		else
		{
			yesButton.gameObject.SetActive(true);
			closeButton.gameObject.SetActive(true);
			yesButton.transform.localPosition = new Vector2(142, -191);
			closeButton.transform.localPosition = new Vector2(-142, -191);
		}
	}

	public void Close ()	
	{
		BackKeyController.Instance.RemoveLastBackButtonAction();

		gameObject.SetActive(false);
	}
}
