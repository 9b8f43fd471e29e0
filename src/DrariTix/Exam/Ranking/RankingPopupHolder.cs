/*
 * Unity component that exposes a leaderboard controller and a victory stand controller, and routes
 * button clicks by name to registered actions.
 */
namespace DrariTix.Exam.Ranking
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using GPGSUtil;

	public class RankingPopupHolder : MonoBehaviour
	{
		public LeaderBoardController LeaderBoard;
		public VictoryStandController VictoryStand;

		public Dictionary<string, Action> OnClickedButtonActions = new Dictionary<string, Action>();

		/// <summary>
		/// Names with no registered action are ignored, and each name maps to at most one action.
		/// </summary>
		public void OnClickedButton(string _buttonName)
		{
			if (this.OnClickedButtonActions.ContainsKey(_buttonName))
			{
				this.OnClickedButtonActions[_buttonName]();
			}
		}
	}
}
