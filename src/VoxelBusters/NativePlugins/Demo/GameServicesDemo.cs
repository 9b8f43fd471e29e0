/*
 * Holds state for a game services demo: an inspector-set leaderboard time scope and score limit of
 * 20, the current leaderboard, and selection state for leaderboard and achievement IDs.
 */
namespace VoxelBusters.NativePlugins.Demo
{
	using UnityEngine;
	using VoxelBusters.Utility;

	using eActionType	= DemoUIButton.eActionType;

	public class GameServicesDemo : NPDisabledFeatureDemo
	{
		#region Properties

		[SerializeField]
		[Header("Leaderboard Properties")]
		private eLeaderboardTimeScope	m_timeScope;

		[SerializeField]
		private int						m_maxScoreResults		= 20;

		private Leaderboard				m_curLeaderboard;
		/// <summary>
		/// Both selection indexes start at -1, since their ID arrays start empty.
		/// </summary>
		private int						m_curLeaderboardGIDIndex	= -1;
		private string					m_curLeaderboardGID;
		private string[]				m_leaderboardGIDList	= new string[0];

		private int						m_curAchievementGIDIndex	= -1;
		private string					m_curAchievementGID;
		private string[]				m_achievementGIDList	= new string[0];
		#endregion

	}
}
