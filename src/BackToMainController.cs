/*
 * Exit popup whose exit button runs the inherited close, then opens ExitPopup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BackToMainController : ExitController
{
	public ExitController ExitPopup;

	public void OnClickedExitButton(){
		close ();
		ExitPopup.open ();
	}

}
