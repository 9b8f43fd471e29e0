using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class DeliveryScene
	{
		public static void Build()
		{
			var root = Obj("Delivery");
			Label("Todo", root, "Delivery");
		}
	}
}
