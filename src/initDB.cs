using UnityEngine;
using System.IO;
using System.Data;
using Mono.Data.Sqlite;
using System.Collections;
using System;

/// <summary>
/// Startup scene: makes sure the user settings database exists, applies the saved resolution, then
/// loads SplashB about three seconds after canContinue is set.
/// </summary>
public class initDB : MonoBehaviour
{
	bool canContinue;
	float timer;
	int currentResolutionWidth;
	int currentResolutionHeigt;
	int fullScreen;

	void Awake()
	{
		string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		string dbDir = appData + "/CrabCakesRescue";
		string dbfile = dbDir + "/SqliteDB.db";
		string origPath = System.Environment.CurrentDirectory + "/CrabCakesRescue_Data/StreamingAssets/SqliteDBDefault.db";
		// Directory.Exists is given the file path, so this is true whenever no directory has that
		// name; the File.Exists check below is what keeps an existing database from being
		// overwritten.
		if (!Directory.Exists(dbfile))
		{
			Directory.CreateDirectory(dbDir); // Creates a directory for the database
			if (!File.Exists(dbfile)) // when destination does not have the file which you want to copy.
			{
				File.Copy(origPath, dbfile); // Copy the file
			}
		}

		getScreenResolution();
	}

	IEnumerator Start()
	{
		// Yielding a number waits one frame; the value 60 has no effect on the length.
		yield return 60; // this delay is intentional to cover up a bug in Unity
		// Screen.fullScreen will be false during this delay so we need to test screen resolution in order to see if game will reset to 1024 x 768 without needing to press Start button. 1024.0 / 768.0 = 1.33f.
		if (Screen.fullScreen)
		{
			// Rounded to two decimals so 1024 / 768 = 1.3333 compares equal to 1.33; a saved 4:3
			// fullscreen mode is swapped for the monitor's native size.
			string tempRes = ((float)currentResolutionWidth / (float)currentResolutionHeigt).ToString("0.00");
			if (float.Parse(tempRes) == 1.33f)
			{
				StartCoroutine(adjustResolution());
			}
			else
			{
				canContinue = true;
			}
		}
		else
		{
			canContinue = true;
		}
	}

	void Update()
	{
		if (canContinue)
		{
			timer += Time.deltaTime;

			if (timer >= 3)
			{
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("SplashB");
			}
		}
	}

	private void getScreenResolution()
	{
		string conn = string.Empty;
		conn = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/CrabCakesRescue/SqliteDB.db";

		// Global_Vars is expected to have at least one row; each query reads only the first row,
		// and an empty table makes GetInt32 fail.
		IDbConnection dbcon = new SqliteConnection("URI=file:" + conn);
		dbcon.Open();

		IDbCommand dbcmd = dbcon.CreateCommand();
		string sql = "SELECT Resolution_Width FROM Global_Vars";
		dbcmd.CommandText = sql;
		IDataReader reader = dbcmd.ExecuteReader();
		reader.Read();
		currentResolutionWidth = reader.GetInt32(0);
		reader.Close();
		reader = null;

		sql = "SELECT Resolution_Height FROM Global_Vars";
		dbcmd.CommandText = sql;
		reader = dbcmd.ExecuteReader();
		reader.Read();
		currentResolutionHeigt = reader.GetInt32(0);
		reader.Close();
		reader = null;

		sql = "SELECT Resolution_Fullscreen FROM Global_Vars";
		dbcmd.CommandText = sql;
		reader = dbcmd.ExecuteReader();
		reader.Read();
		fullScreen = reader.GetInt32(0);
		reader.Close();
		reader = null;

		if (fullScreen == 0)
		{
			Screen.SetResolution(currentResolutionWidth, currentResolutionHeigt, true);
		}
		else
		{
			Screen.SetResolution(currentResolutionWidth, currentResolutionHeigt, false);
		}

		dbcmd.Dispose();
		dbcmd = null;
		dbcon.Close();
		dbcon = null;
	}

	IEnumerator adjustResolution()
	{
		// Going windowed first, then waiting a frame, lets Screen.currentResolution report the
		// desktop size used for the fullscreen mode below.
		Screen.SetResolution(Screen.width, Screen.height, false); // first set screen resolution to windows form
		yield return 0; // wait one frame
		int resWidth = Screen.currentResolution.width; // get the maximum width allowable
		int resHeight = Screen.currentResolution.height; // get the maximum height allowable
		Screen.SetResolution(resWidth, resHeight, true); // set the new resolution
		yield return 0; // wait one frame before coninuing
		canContinue = true;
		yield return null;
	}
}
