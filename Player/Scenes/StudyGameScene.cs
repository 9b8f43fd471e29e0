using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class StudyGameScene
	{
		public static void Build()
		{
			var root = Obj("StudyGame");
			Label("Todo", root, "StudyGame");
		}
	}
}
