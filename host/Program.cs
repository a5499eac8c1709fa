// The start: loads CreditScene and runs the frame loop, feeding the touches of a script file.
// Script lines: "FRAME began|moved|ended|canceled X Y" (screen pixels, 640x1136, origin at the
// bottom left), "FRAME pause" and "FRAME resume"; blank lines and # comments are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 600, seed = 1;
			string touches = null, prefs = "game.prefs";
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args[i]) {
					case "--frames": frames = int.Parse(args[i + 1]); break;
					case "--touches": touches = args[i + 1]; break;
					case "--prefs": prefs = args[i + 1]; break;
					case "--seed": seed = int.Parse(args[i + 1]); break;
					default: Console.Error.WriteLine("usage: GameHost [--frames N] [--touches FILE] [--prefs FILE] [--seed N]"); return 2;
				}
			}
			var script = new List<string[]>();
			if (touches != null) {
				foreach (string raw in File.ReadAllLines(touches)) {
					string line = raw.Split('#')[0].Trim();
					if (line.Length > 0) script.Add(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
				}
			}
			Scenes.Setup(seed, prefs);
			Engine.LoadScene("CreditScene");
			for (int frame = 1; frame <= frames; frame++) {
				foreach (string[] ev in script) {
					if (int.Parse(ev[0]) != frame) continue;
					if (ev[1] == "pause" || ev[1] == "resume") {
						Engine.Pause(ev[1] == "pause");
						continue;
					}
					TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), ev[1], true);
					Engine.Touch(phase, float.Parse(ev[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ev[3], System.Globalization.CultureInfo.InvariantCulture));
				}
				Engine.Step();
			}
			PlayerPrefs.Save();
			return 0;
		}
	}
}
