using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		/// <summary>
		/// Options: --no-fill (the ad service has nothing to give), --skip-video (the player closes
		/// each rewarded video early), --notification (launched by a tap on the earliest pending
		/// notification).
		/// </summary>
		public static int Main(string[] args)
		{
			var utf8 = new UTF8Encoding(false);
			Console.OutputEncoding = utf8;
			var output = new StreamWriter(Console.OpenStandardOutput(), utf8) { AutoFlush = true };
			var input = new StreamReader(Console.OpenStandardInput(), utf8);
			GoogleMobileAds.Api.MobileAds.NoFill = Array.IndexOf(args, "--no-fill") >= 0;
			GoogleMobileAds.Api.RewardBasedVideoAd.ClosedEarly = Array.IndexOf(args, "--skip-video") >= 0;
			Scenes.LaunchByNotification = Array.IndexOf(args, "--notification") >= 0;

			Game.Boot();
			foreach (var line in Host.Printed) output.WriteLine(line);
			Host.Printed.Clear();
			foreach (var line in Game.Screen()) output.WriteLine(line);
			string command;
			while (!Host.QuitRequested && (command = input.ReadLine()) != null)
			{
				if (command.Trim() == "quit") break;
				output.WriteLine("> " + command);
				foreach (var line in Game.Command(command)) output.WriteLine(line);
			}
			return 0;
		}
	}
}
