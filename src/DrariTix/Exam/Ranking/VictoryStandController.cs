namespace DrariTix.Exam.Ranking
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// The first, second and third best scores.
	/// </summary>
	public class VictoryStandController : MonoBehaviour
	{
		public Text[] ScoreTexts;

		public void SetScores(List<long> _scores)
		{
			for (int i = 0; i < ScoreTexts.Length; i++)
			{
				ScoreTexts[i].text = (i + 1) + "위 " + (i < _scores.Count ? _scores[i] + "점" : "-");
			}
		}
	}
}
