// The scenes of the build, each made by its builder when the game loads it by name.
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Player
{
	public static class Scenes
	{
		/// <summary>The game is launched by the player's tap on the earliest pending notification.</summary>
		public static bool LaunchByNotification;

		public static void Register()
		{
			Host.SceneBuilders["Splash"] = SplashScene.Build;
			Host.SceneBuilders["Opening"] = OpeningScene.Build;
			Host.SceneBuilders["Title"] = TitleScene.Build;
			Host.SceneBuilders["StudyGame"] = StudyGameScene.Build;
			Host.SceneBuilders["ExamGame"] = ExamGameScene.Build;
			Host.SceneBuilders["Catoon"] = CatoonScene.Build;
			Host.SceneBuilders["Gacha"] = GachaScene.Build;
			Host.SceneBuilders["Delivery"] = DeliveryScene.Build;
		}

		/// <summary>
		/// After Splash has started, the device hands the launching notification to the game; a
		/// frame then loads the scene it leads to, so that its Start runs before the first screen.
		/// </summary>
		public static void Launch()
		{
			var pending = NPBinding.NotificationService.Pending();
			if (!LaunchByNotification || pending.Count == 0) return;
			Host.Guard(() => NPBinding.NotificationService.LaunchWith(pending.First()));
			Game.Run(1);
		}
	}
}
