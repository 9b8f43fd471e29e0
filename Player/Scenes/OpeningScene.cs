using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class OpeningScene
	{
		public static void Build()
		{
			var root = Obj("Opening");
			Label("Todo", root, "Opening");
		}
	}
}
