// Artifact parts: the icon, the detail view and the artifact collection popup of the title.
using DrariTix.Artifact;
using DrariTix.Artifact.Collection;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;
using static Player.Kit;

namespace Player
{
	public static class ArtifactParts
	{
		/// <summary>One artifact icon: picture, frame, name on its button, class and count.</summary>
		public static ArtifactIcon Icon(string name, GameObject parent)
		{
			var icon = Make<ArtifactIcon>(name, parent);
			var holder = icon.gameObject.AddComponent<ArtifactIconHolder>();
			var back = Img("Back", icon.gameObject);
			var image = Img("Image", icon.gameObject);
			var border = Img("Border", icon.gameObject);
			var button = Btn("button", icon.gameObject, holder, "OnClickedButton", "button");
			Set(holder, "BackImage", back, "Image", image, "BorderImage", border,
				"NameText", button.GetComponentInChildren<Text>(),
				"ClassText", Label("Class", icon.gameObject),
				"CountText", Label("Count", icon.gameObject));
			return Set(icon, "holder", holder);
		}

		/// <summary>The detail view of one artifact.</summary>
		public static ArtifactView View(GameObject parent, bool active)
		{
			var view = Make<ArtifactView>("ArtifactView", parent, active);
			var holder = view.gameObject.AddComponent<ArtifactViewHolder>();
			Set(holder, "BorderImage", Img("Border", view.gameObject),
				"ArtifactImage", Img("Image", view.gameObject),
				"NameText", Label("Name", view.gameObject),
				"ClassText", Label("Class", view.gameObject),
				"TypeText", Label("Type", view.gameObject),
				"CountText", Label("Count", view.gameObject),
				"DiscriptionText", Label("Discription", view.gameObject));
			return Set(view, "holder", holder);
		}

		/// <summary>The artifact collection popup, built hidden: rows of five icons, the detail view, close.</summary>
		public static ArtifactCollectionController Collection(GameObject parent)
		{
			var popup = Make<ArtifactCollectionController>("ArtifactCollection", parent, false);
			var holder = popup.gameObject.AddComponent<ArtifactCollectionHolder>();
			Label("Title", popup.gameObject, "유물 도감");

			var cell = Make<ArtifactCollectionCell>("ArtifactCollectionCell");
			var cellHolder = cell.gameObject.AddComponent<ArtifactCollectionCellHolder>();
			var icons = new object[ArtifactCollectionCell.ARTIFACT_COUT_OF_CELL];
			for (int i = 0; i < icons.Length; i++) icons[i] = Icon("Icon" + (i + 1), cell.gameObject);
			Set(cellHolder, "artifactIcons", icons);
			Set(cell, "holder", cellHolder);

			Set(holder, "TableView", Make<TableView>("TableView", popup.gameObject),
				"TableViewCellPrefab", Host.AsPrefab(cell),
				"artifactView", View(popup.gameObject, false));
			Btn("닫기", popup.gameObject, holder, "OnClickedButton", "close");
			popup.holder = holder;
			return popup;
		}
	}
}
