using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class CatoonScene
	{
		public static void Build()
		{
			var root = Obj("Catoon");
			Label("Todo", root, "Catoon");
		}
	}
}
