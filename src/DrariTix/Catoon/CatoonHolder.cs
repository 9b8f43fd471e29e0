/*
 * Scene references for the cartoon screen, with Catoons indexed by cartoon row. Buttons call
 * OnClickedButton by name, and an unregistered name throws.
 */
using UnityEngine;
using Tacticsoft;
using System.Collections.Generic;
using System;

namespace DrariTix.Catoon{
	public class CatoonHolder : MonoBehaviour {

		public Dictionary<string, System.Action> OnClickedButtonActions = new Dictionary<string, Action> ();

		public TableView TableView;
		public TableViewCell TableCellPrefab;
		public GameObject[] Catoons;

		public void OnClickedButton(string _buttonName){
			OnClickedButtonActions [_buttonName] ();
		}
	}
}
