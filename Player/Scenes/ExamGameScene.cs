using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class ExamGameScene
	{
		public static void Build()
		{
			var root = Obj("ExamGame");
			Label("Todo", root, "ExamGame");
		}
	}
}
