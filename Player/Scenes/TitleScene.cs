using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class TitleScene
	{
		public static void Build()
		{
			var root = Obj("Title");
			Label("Todo", root, "Title");
		}
	}
}
