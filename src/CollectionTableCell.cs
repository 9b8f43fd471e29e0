/*
 * Shows one quiz row, which is locked when its quiz number has no row in collectionDB and
 * otherwise shows the quiz text, number, point class, grade badge and favorite mark. SetNo is the
 * entry point and must run before OnClicked or OnClickedFavorite, because both use the quizIndex
 * and quizNo it stores. A click raises OnClickedCallback with the quizDB row index, and the
 * favorite toggle writes straight back to collectionDB and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using DrariTix;
using Tacticsoft;
using LitJson;
using QuabeNex;

public class CollectionTableCell : TableViewCell
{
	public event System.Action<int>	OnClickedCallback;

	[SerializeField] public Sprite	grade1;
	[SerializeField] public Sprite	grade2;
	[SerializeField] public Sprite	grade3;

	[SerializeField] GameObject	lockImage;
	[SerializeField] GameObject	backImage;
	[SerializeField] Text		noText;
	[SerializeField] Text		quizText;
	[SerializeField] Image		gradeImage;
	[SerializeField] Image		favoriteImage;
	
	/// <summary>
	/// Both stay -1 until SetNo runs; OnClicked passes quizIndex, not the quiz number, to its
	/// listeners.
	/// </summary>
	private int quizIndex = -1;
	private int quizNo = -1;

	public void SetEanbled (bool tIsEnabled)
	{
		lockImage.SetActive(!tIsEnabled);
		backImage.SetActive(tIsEnabled);
	}
	public void SetNo (int tNo)
	{
		quizNo = tNo;
		this.setIndex(DBController.quizDB.getRowIndexByKey(quizNo.ToString()));
		int collIndex = DBController.collectionDB.getRowIndexByKey(quizNo.ToString());

		// A negative collection index means the quiz is not collected. That branch only swaps the
		// lock and back images, so the text, grade and favorite views keep whatever the cell
		// showed before.
		if (collIndex >= 0)
		{
			SetEanbled(true);
			setQuiz(DBController.quizDB[quizIndex]["quiz"].AsString);
			noText.text = "No." + quizNo.ToString() + "(Class" + DBController.quizDB[quizIndex]["point"].AsInt.ToString() + ")";

			DBRow	collRow		= DBController.collectionDB[collIndex];
			setGradeImage		(collRow["grade"].AsInt);
			setFavorite			(collRow["isFavorite"].AsBool);
		}
		else
		{
			SetEanbled(false);
		}
	}

	private void setQuiz (string tText)
	{
		quizText.text = tText;
	}
	private void setIndex (int tIndex)
	{
		quizIndex = tIndex;
	}
	/// <summary>
	/// Grades 1 to 3 pick their own sprite at full white; any other value, such as 0, shows the
	/// grade1 sprite tinted black. SetNativeSize then resizes the image to the chosen sprite.
	/// </summary>
	private void setGradeImage (int tGrade)
	{
		switch (tGrade)
		{
		case 1:
			gradeImage.sprite = grade1;
			gradeImage.color = new Color(1, 1, 1);
			break;
		case 2:
			gradeImage.sprite = grade2;
			gradeImage.color = new Color(1, 1, 1);
			break;
		case 3:
			gradeImage.sprite = grade3;
			gradeImage.color = new Color(1, 1, 1);
			break;
		default:
			gradeImage.sprite = grade1;
			gradeImage.color = new Color(0, 0, 0);
			break;
		}

		gradeImage.SetNativeSize();
	}
	
	private void setFavorite (bool _isFavorite)
	{
		// Only the tint changes, white for a favorite and black otherwise; the sprite stays the
		// same.
		if (_isFavorite)
		{
			favoriteImage.color = new Color(1, 1, 1);
		}
		else
		{
			favoriteImage.color = new Color(0, 0, 0);
		}
	}
	public void OnClicked ()
	{
		if (OnClickedCallback != null) OnClickedCallback(quizIndex);
	}
	public void OnClickedFavorite ()
	{
		int collIndex = DBController.collectionDB.getRowIndexByKey(quizNo.ToString());
		DBRow collRow = DBController.collectionDB[collIndex];

		// The stored flag is flipped first and the mark is repainted from it, so view and data
		// agree; collectionDB is then written to disk on every tap.
		collRow["isFavorite"].AsBool = !collRow["isFavorite"].AsBool;
		setFavorite(collRow["isFavorite"].AsBool);
		DBController.collectionDB.saveToFile();
	}
}
