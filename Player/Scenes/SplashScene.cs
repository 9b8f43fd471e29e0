/*
 * Builds the splash screen: a root holding SplashController and the logo label.
 */
using UnityEngine;
using static Player.Kit;

namespace Player
{
	public static class SplashScene
	{
		public static void Build()
		{
			var root = Obj("Splash");
			Make<SplashController>("SplashController", root);
			Label("Logo", root, "아재개그 퀴즈");
		}
	}
}
