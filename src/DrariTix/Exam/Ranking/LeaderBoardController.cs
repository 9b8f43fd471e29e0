namespace DrariTix.Exam.Ranking
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// The scores after the top three, one line a rank.
	/// </summary>
	public class LeaderBoardController : MonoBehaviour
	{
		public const int MAX_ROWS = 10;

		public Text ListText;

		public void SetScores(List<long> _scores)
		{
			string list = string.Empty;
			for (int i = 3; i < _scores.Count && i < MAX_ROWS; i++)
			{
				list += (i + 1) + "위 " + _scores[i] + "점\n";
			}
			ListText.text = list.TrimEnd('\n');
		}
	}
}
