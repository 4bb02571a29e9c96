using System;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part of starting the scripts: the game program runs its startup scene (initDB);
// "launcher" runs the launcher program, optionally picking a resolution ("1280 x 720") and
// "fullscreen" or "windowed", then pressing Launch.
static class Program
{
	static int Main(string[] args)
	{
		// A Unity player runs in the folder of its executable, where its _Data folder lies.
		Environment.CurrentDirectory = AppContext.BaseDirectory;
		if (args.Length > 0 && args[0] == "launcher") return Launcher(args.Skip(1).ToArray());

		Engine.Reset("Init");
		new GameObject("Init").AddComponent<initDB>();
		Engine.Step();
		Console.WriteLine("Resolution applied: " + Screen.width + " x " + Screen.height + (Screen.fullScreen ? ", full screen" : ", windowed"));
		if (!Engine.StepUntil(() => Engine.levelsLoaded.Count > 0, 10f)) return 1;
		Console.WriteLine("Level asked for: " + Engine.levelsLoaded[0] + " (after " + Time.time.ToString("0.00") + " s)");
		return 0;
	}

	static int Launcher(string[] args)
	{
		Engine.Reset("Launcher");
		SelectionList list = new GameObject("Resolution List").AddComponent<SelectionList>();
		Toggle toggle = new GameObject("Full Screen Toggle").AddComponent<Toggle>();
		launcher program = new GameObject("Launcher").AddComponent<launcher>();
		Engine.Step();
		Console.WriteLine("Resolutions offered: " + string.Join(", ", list.items.Select(i => i.text)));
		Console.WriteLine("Selected: " + (list.selection == null ? "none" : list.selection.text) + (toggle.isOn ? ", full screen" : ", windowed"));
		if (args.Length == 0) return 0;

		SelectionList.ItemData item = list.items.FirstOrDefault(i => i.text == args[0]);
		if (item == null) { Console.WriteLine("Not offered: " + args[0]); return 1; }
		list.pick(item);
		if (args.Length > 1) toggle.isOn = args[1] == "fullscreen";
		Engine.Step();
		program.hitLaunchButton();
		if (!Engine.StepUntil(() => Application.isQuitting, 5f)) return 1;

		using (IDbConnection db = new SqliteConnection("URI=file:" + Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/CrabCakesRescue/SqliteDB.db"))
		{
			db.Open();
			IDbCommand cmd = db.CreateCommand();
			cmd.CommandText = "SELECT Resolution_Width, Resolution_Height, Resolution_Fullscreen FROM Global_Vars";
			IDataReader r = cmd.ExecuteReader();
			r.Read();
			Console.WriteLine("Saved: " + r.GetInt32(0) + " x " + r.GetInt32(1) + (r.GetInt32(2) == 0 ? ", full screen" : ", windowed") + "; the game program is started and the launcher quits");
		}
		return 0;
	}
}
