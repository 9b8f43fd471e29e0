/*
 * Table cell showing a quiz line beside a before and an after star rating.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class BonusStarTableCell : TableViewCell {

	[SerializeField]
	private Sprite star1;
	[SerializeField]
	private Sprite star2;
	[SerializeField]
	private Sprite star3;

	[SerializeField]
	private Image afterStar;

	[SerializeField]
	private Image beforeStar;

	[SerializeField]
	private Text quizText;

	public void SetStar(int _beforeStar, int _afterStar){
		setStar (afterStar, _afterStar);
		setStar (beforeStar, _beforeStar);
	}

	private void setStar(Image _starImage, int _star){
		// The tint is reset on every call because cells are reused, and a previous rating of 0
		// would leave the image black.
		_starImage.color = new Color (1f, 1f, 1f);
		// A value outside 0 to 3 keeps the previous sprite but still gets the white tint.
		switch (_star) {
		case 0:
			_starImage.sprite = star1;
			// A rating of zero shows the one-star sprite tinted black, as an empty star.
			_starImage.color = new Color (0, 0, 0);
			break;
		case 1:
			_starImage.sprite = star1;
			break;
		case 2:
			_starImage.sprite = star2;
			break;
		case 3:
			_starImage.sprite = star3;
			break;
		}
		_starImage.SetNativeSize ();
	}

	public void SetQuizText(string _quizText){
		quizText.text = _quizText;
	}
}
