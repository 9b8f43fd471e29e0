/*
 * Holds the artifact collection screen's references and routes button clicks by name to
 * OnClickedButtonActions.
 */
using UnityEngine;
using Tacticsoft;
using DrariTix.Artifact;
using System;
using System.Collections.Generic;

namespace DrariTix.Artifact.Collection{
	public class ArtifactCollectionHolder : MonoBehaviour {

		public Dictionary<string, Action> OnClickedButtonActions = new Dictionary<string, Action> ();

		public TableView TableView;
		public ArtifactCollectionCell TableViewCellPrefab;

		public IArtifactView ArtifactView{
			get{ return artifactView; }
		}
		[SerializeField]
		private ArtifactView artifactView;

		public void OnClickedButton(string _buttonName){
			// The lookup is unchecked, so a name that was never registered throws
			// KeyNotFoundException.
			OnClickedButtonActions [_buttonName] ();
		}
	}
}
