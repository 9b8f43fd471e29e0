namespace DrariTix.Exam.Ranking
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using GPGSUtil;

	/// <summary>
	/// Ranking popup: the leaderboard's best scores, the top three on the victory stand and the
	/// list on the leaderboard.
	/// </summary>
	public class RankingPopupController : MonoBehaviour
	{
		public const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";

		[SerializeField]
		private RankingPopupHolder holder;

		public event Action OnClosed;

		private void Awake()
		{
			holder.OnClickedButtonActions.Add("close", Close);
		}

		public void Open()
		{
			List<long> scores = Util.GetInstance().LoadScores(LEADERBOARD_ID);
			holder.VictoryStand.SetScores(scores);
			holder.LeaderBoard.SetScores(scores);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Raises OnClosed only when an open popup closes.
		/// </summary>
		public void Close()
		{
			bool wasOpen = gameObject.activeSelf;
			gameObject.SetActive(false);
			if (wasOpen && OnClosed != null)
			{
				OnClosed();
			}
		}
	}
}
