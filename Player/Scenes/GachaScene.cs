using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class GachaScene
	{
		public static void Build()
		{
			var root = Obj("Gacha");
			Label("Todo", root, "Gacha");
		}
	}
}
