/*
 * Runs the startup scene and the launcher against a settings database in a fresh per-user folder
 * and checks the screen mode and scene loads they produce. Write and Read open the database file
 * directly to change or inspect the Global_Vars table between starts. StartGame resets the engine
 * to Init with an initDB component, so calling it twice stands for two launches over one database.
 * StartLauncher gives the engine a fixed list of monitor modes and builds the launcher's list,
 * toggle and program, kept in fields for the launcher tests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The startup scene (initDB) and the launcher program, each with its settings database.
public class StartupTests : Scene
{
	void Write(string column, int value)
	{
		// The column name goes into the SQL text and only the value is bound; with no WHERE clause
		// the update applies to every row.
		using (IDbConnection db = new SqliteConnection("URI=file:" + userDatabase))
		{
			db.Open();
			IDbCommand cmd = db.CreateCommand();
			cmd.CommandText = "UPDATE Global_Vars SET " + column + " = @value";
			cmd.Parameters.Add(new SqliteParameter("@value", value));
			cmd.ExecuteNonQuery();
		}
	}

	int Read(string column)
	{
		using (IDbConnection db = new SqliteConnection("URI=file:" + userDatabase))
		{
			db.Open();
			IDbCommand cmd = db.CreateCommand();
			cmd.CommandText = "SELECT " + column + " FROM Global_Vars";
			// ExecuteScalar gives the first row's value of the column, converted to int.
			return Convert.ToInt32(cmd.ExecuteScalar());
		}
	}

	static void StartGame()
	{
		Engine.Reset("Init");
		// The per-user folder starts empty, so the first call finds no database; the test expects
		// the file right after the component is added, before any step.
		new GameObject("Init").AddComponent<initDB>();
	}

	[Fact]
	public void FirstStartCopiesTheDefaultsAppliesThemAndGoesToSplashAfterThreeSeconds()
	{
		StartGame();
		Assert.True(File.Exists(userDatabase));
		Engine.Step();
		// The defaults are 1024 by 768, windowed.
		Assert.Equal(new[] { 1024, 768 }, new[] { Screen.width, Screen.height });
		Assert.False(Screen.fullScreen);
		// The splash load comes at three seconds: none at 2.9, loaded by 3.1.
		Engine.StepSeconds(2.9f);
		Assert.Empty(Engine.levelsLoaded);
		Engine.StepSeconds(0.2f);
		Assert.Equal(new[] { "SplashB" }, Engine.levelsLoaded);
	}

	[Fact]
	public void ASecondStartKeepsTheUsersDatabase()
	{
		StartGame();
		Write("Resolution_Width", 1280);
		Write("Resolution_Height", 720);
		// The second start applies the written size, so the existing file was kept rather than
		// copied over.
		StartGame();
		Engine.Step();
		Assert.Equal(new[] { 1280, 720 }, new[] { Screen.width, Screen.height });
	}

	[Fact]
	public void AFullScreenFourByThreeModeIsSwappedForTheMonitorsSize()
	{
		StartGame();
		// A stored 0 means full screen, as the launcher test also shows.
		Write("Resolution_Fullscreen", 0);
		StartGame();
		Engine.StepSeconds(0.2f);
		Assert.True(Screen.fullScreen);
		Assert.Equal(new[] { 1920, 1080 }, new[] { Screen.width, Screen.height });
		Assert.True(Engine.StepUntil(() => Engine.levelsLoaded.Count > 0, 4f));
	}

	SelectionList list;
	Toggle toggle;
	launcher program;

	void StartLauncher()
	{
		Engine.Reset("Launcher");
		// Widths and heights are paired by position, from 800x600 up to 1920x1200.
		Screen.resolutions = new[] { 800, 1024, 1280, 1366, 1920 }.Zip(new[] { 600, 768, 720, 768, 1200 }, (w, h) => new Resolution { width = w, height = h }).ToArray();
		list = Make<SelectionList>("Resolution List");
		toggle = Make<Toggle>("Full Screen Toggle");
		program = Make<launcher>("Launcher");
		Engine.Step();
	}

	[Fact]
	public void TheLauncherOffersSupportedModesAndSavesTheChoiceThatTheNextStartApplies()
	{
		StartLauncher();
		// Of the five modes only the middle three are offered, with 1024 x 768 preselected and the
		// toggle off.
		Assert.Equal(new[] { "1024 x 768", "1280 x 720", "1366 x 768" }, list.items.Select(i => i.text));
		Assert.Equal("1024 x 768", list.selection.text);
		Assert.False(toggle.isOn);

		list.pick(list.items[1]);
		toggle.isOn = true;
		Engine.Step();
		// The quit comes between 0.5 and 1.5 seconds after the launch press, and the toggle being
		// on is saved as a fullscreen value of 0.
		program.hitLaunchButton();
		Engine.StepSeconds(0.5f);
		Assert.False(Application.isQuitting);
		Assert.True(Engine.StepUntil(() => Application.isQuitting, 1f));
		Assert.Empty(Engine.errors);
		Assert.Equal(new[] { 1280, 720, 0 }, new[] { Read("Resolution_Width"), Read("Resolution_Height"), Read("Resolution_Fullscreen") });

		StartGame();
		Engine.Step(2);
		Assert.True(Screen.fullScreen);
		Assert.Equal(new[] { 1280, 720 }, new[] { Screen.width, Screen.height });
	}

	[Fact]
	public void ListTextsAreParsedAroundTheirOneX()
	{
		StartLauncher();
		// Text without spaces still parses by splitting at the x.
		list.pick(new SelectionList.ItemData { text = "1600x900" });
		program.hitLaunchButton();
		Engine.StepUntil(() => Application.isQuitting, 2f);
		Assert.Equal(1600, Read("Resolution_Width"));
		Assert.Equal(900, Read("Resolution_Height"));

		// Text without an x fails inside pick itself with a FormatException.
		Assert.Throws<FormatException>(() => list.pick(new SelectionList.ItemData { text = "1600 by 900" }));
	}
}
