/*
 * Routes UI button clicks by name to actions that other code registers in OnClickedButtonActions;
 * a name with no registered action throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrariTix.Catoon
{
	public class GachaCatoonHolder : MonoBehaviour 
	{
		public Dictionary<string, System.Action> OnClickedButtonActions = new Dictionary<string, System.Action>();

		public void OnClickedButton (string _buttonName)
		{
			OnClickedButtonActions[_buttonName].Invoke();
		}
	}
}
