/*
 * Runs a two-quiz tutorial. Start hooks setQuiz to quiz index changes and selects quiz 0. setQuiz
 * writes the hint text and places the answer letters on the buttons, in reverse order for the
 * second quiz. Clicks append letters to a ValueNotify answer, whose change handler updates the
 * label and calls solved on an exact match. solved stores grade 3 in collectionDB, blocks input
 * and plays the detail animation. Afterwards it either selects quiz 1 or hides the tutorial and
 * calls OnFinishedTutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class TutorialController : MonoBehaviour
{
	[SerializeField] private SoundHolder sound;
	[SerializeField] private Text quizText;
	[SerializeField] private Text answerText;
	[SerializeField] private Text hintText;
	[SerializeField] private Button[] answerButtons;
	[SerializeField] private Image detailBack;
	[SerializeField] private Image detailBoss;
	[SerializeField] private Image detailProfessor;
	/// <summary>
	/// Every assignment to Value runs the handler added in initButtons, which refreshes the label
	/// and checks for a solve.
	/// </summary>
	private ValueNotify<string> answer = new ValueNotify<string> (string.Empty);
	/// <summary>
	/// False while the detail animation plays, so clicks cannot change the answer.
	/// </summary>
	private bool isEnabledInput = true;
	public System.Action OnFinishedTutorial = null;
	
	private void Start()
	{
		DBController.OnChangedCurrentQuizIndexAction += setQuiz;
		// The handler is attached first, so the change this call makes can reach setQuiz.
		DBController.SetCurrentQuizIndex(0);
		
		// 버튼 리스너 초기화
		initButtons();
		initDetail();

	}
	private void OnDestroy ()
	{
		DBController.ClearChangedCurrentComboAction();
		DBController.ClearChangedCurrentQuizAction();
	}
	

	
	/// <summary>
	/// 버튼 눌러졌을 때 곂치지 않도록 리스너를 연결하기 위한 설정
	/// </summary>
	private void initButtons ()
	{
		for (int i = 0; i < answerButtons.Length; i++)
		{
			// Index별 버튼 설정
			int index = i;
			answerButtons[index].onClick.AddListener(()=>{OnClickedAnswerButton(index);});
		}
		answer.OnChangedValue += delegate(string _answer) {
			answerText.text = _answer;
			if (_answer == DBController.GetCurrentQuizInfo()["answer"].AsString.Replace(" ", string.Empty))
			{
				solved();
			}
		};

	}

	private void setQuiz (int _quizIndex)
	{
		string tAnswer = DBController.GetCurrentQuizInfo()["answer"].AsString;
		quizText.text = DBController.GetCurrentQuizInfo()["quiz"].AsString;

		// 튜토리얼 문제별 정답셋팅
		if (_quizIndex == 0)
		{
			hintText.text = "왕이 넘어 졌을때?\n음.. 넌센스같은건가..\n왕이 영어로 킹이니까 킹으로 시작하지 않을까?";
			// Requires the answer to have at least as many letters as there are buttons.
			for (int i = 0; i < answerButtons.Length; i++)
			{
				answerButtons[i].GetComponentInChildren<Text>().text = tAnswer.Substring(i, 1);
			}
		}else{
			hintText.text = "공은 영어로 ball이고.\n웃으면 이라고 하면.. 음..?!\n 그렇다면 역시 풋..ball?!";
			for (int i = 0; i < answerButtons.Length; i++)
			{
				// Assumes exactly two buttons. Letter 0 goes to button 1 and letter 1 to button 0,
				// so the correct order is right button first.
				answerButtons[1-i].GetComponentInChildren<Text>().text = tAnswer.Substring(i, 1);
			}
		}
	}

	private void solved ()
	{
		QuabeNex.DBRow collectionRow = DBController.collectionDB.getRow("quizNo", DBController.GetCurrentQuizInfo()["no"].AsInt.ToString());
		
		if (collectionRow == QuabeNex.DBRow.getNullRow()) {
			collectionRow = DBController.collectionDB.addRow();
		}
		collectionRow["quizNo"].AsInt = DBController.GetCurrentQuizInfo()["no"].AsInt;
		// The tutorial always records 3 stars, whatever the time taken.
		collectionRow["grade"].AsInt = 3;
		DBController.collectionDB.saveToFile();
		
		isEnabledInput = false;
		if (DBController.CurrentQuizIndex == 0)
		{

			LeanTween.delayedCall(0.5f, delegate() {
				playDetail(delegate() {
					// The answer is cleared before switching quizzes, so the empty value refreshes
					// the label before quiz 1 is shown.
					answer.Value = string.Empty;
					DBController.SetCurrentQuizIndex(1);
					isEnabledInput = true;
				});
			});
			
			Analytics.CustomEvent("opening", new Dictionary<string, object>{{"step", 3}});
		}else{
			LeanTween.delayedCall(0.5f, delegate() {
				playDetail(delegate() {
					gameObject.SetActive(false);
					isEnabledInput = true;
					// Called without a null check, so it must be assigned before the second quiz
					// is solved.
					OnFinishedTutorial();
				});
			});
		}
	}

	private void addCharacterToAnswer (int _buttonIndex)
	{
		answer.Value = answer.Value + answerButtons[_buttonIndex].GetComponentInChildren<Text>().text;
	}

	private void removeCharacterInAnswer ()
	{
		if (answer.Value.Length > 0) {
			answer.Value = answer.Value.Substring (0, answer.Value.Length - 1);
		}
	}

	private void initDetail ()
	{
		detailBack.gameObject.SetActive(false);
	}

	/// <summary>
	/// The boss slides from x 1000 to 10 in 0.3 s, plays a sound, drifts to -10 over 2 s, then
	/// exits to -1000 in 0.4 s. Only after that does it hide the backdrop and run the callback,
	/// about 2.7 s after the start. The professor mirrors this from the left without a callback.
	/// </summary>
	private void playDetail (System.Action _callback)
	{
		detailBack.gameObject.SetActive(true);
		detailBoss.transform.localPosition = new Vector3(1000f,detailBoss.transform.localPosition.y,0);
		detailProfessor.transform.localPosition = new Vector3(-1000f,detailProfessor.transform.localPosition.y,0);
		LeanTween.moveLocalX(detailBoss.gameObject, 10f, 0.3f).setOnComplete(delegate() {
			sound.Fright.Play();
			
			LeanTween.moveLocalX(detailBoss.gameObject, -10f, 2f).setOnComplete(delegate() {
				LeanTween.moveLocalX(detailBoss.gameObject, -1000f, 0.4f).setOnComplete(delegate() {
					detailBack.gameObject.SetActive(false);
					_callback();
				});
			});
		});
		LeanTween.moveLocalX(detailProfessor.gameObject, -10f, 0.3f).setOnComplete(delegate() {
			LeanTween.moveLocalX(detailProfessor.gameObject, 10f, 2f).setOnComplete(delegate() {
				LeanTween.moveLocalX(detailProfessor.gameObject, 1000f, 0.3f);
			});
		});
	}
	
	
	
	
	#region UIEvent
	/// <summary>
	/// 문자입력 버튼 클릭시 발동하는 함수
	/// </summary>
	/// <param name="_buttonIndex">버튼 인덱스</param>
	public void OnClickedAnswerButton (int _buttonIndex)
	{
		// Ignores clicks while a solved quiz's animation runs.
		if (isEnabledInput == false)
			return;

		sound.Button.Play ();

		addCharacterToAnswer (_buttonIndex);
	}

	/// <summary>
	/// 한문자 지우기
	/// </summary>
	public void OnClickedDelete ()
	{
		if (isEnabledInput == false)
			return;
		sound.Button.Play ();

		removeCharacterInAnswer ();
	}
	#endregion

}
