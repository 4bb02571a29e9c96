using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using Mono.Data.Sqlite;
using System.IO;
using System;

public class launcher : MonoBehaviour 
{
	/// <summary>
	/// The per-user copy under local application data is the one read and written; the default
	/// under StreamingAssets is only the seed.
	/// </summary>
	private string databasePath = string.Empty;
	private string defaultDatabasePath;
	
	/// <summary>
	/// Cleared on the first launch press so the database writes and process start run only once.
	/// </summary>
	private bool canHitButton = true;
	
	//Common resolutions - use them to test for Widescreen support
	private int[] supportedHeights = { 768, 864, 664, 720, 800, 960, 768, 768, 900, 900, 1024, 1050, 992, 1080};
	private int[] supportedWidths =  { 1024, 1152, 1176, 1280, 1280, 1280, 1360, 1366, 1440, 1600, 1600, 1680, 1768, 1920};
	
	//Private variables to store in and Sqlite DB
	private int fullScreen;
	private int currentResolutionWidth;
	private int currentResolutionHeight;

	//Connect to the UI Elements in the Launcher
	private SelectionList resolutionList;
	private Toggle fullScreenToggle;

	void Awake()
	{
		//Find the appdata folder with the database (no permissions needed here - use this when in the menus)
		string directory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"/CrabCakesRescue";
		databasePath = directory + @"/" + "SqliteDB.db";
		defaultDatabasePath = Environment.CurrentDirectory + @"/CrabCakesRescue_Data/" + "StreamingAssets/SqliteDBDefault.db";

		//If checks whether the Appdata file exists - if not then creates one - and then copies the default database into that file
		if(!Directory.Exists(databasePath))
		{
			// CreateDirectory does nothing if the folder already exists, so calling it on every
			// launch is harmless.
			Directory.CreateDirectory(directory);
			
			// The copy runs only when no settings file exists yet, so saved choices survive later
			// launches.
			if(!File.Exists(databasePath))
			{
				File.Copy (defaultDatabasePath, databasePath);
			}
		}
	}
	
	void Start () 
	{
		//Connect the UI Elements in the scene with the two Private Variables at the top (connecting the UI to the scripts)
		resolutionList = GameObject.Find("Resolution List").GetComponent<SelectionList>();
		fullScreenToggle = GameObject.Find ("Full Screen Toggle").GetComponent<Toggle>();

		//Get the resolutions that are supported by the Screen
		Resolution[] resolutions = Screen.resolutions;

		//Uses a loop to test for width and compares it to one of the supported resolutions in the array
		//Then loops through the supported Heights and compares it to another array to check if it supports this too
		//Print all checks any resolution that matches these two to the dropdown list
		//Basically filter out all resolutions where the screen doesn't support (as every monitor is different)
		for (int i = 0; i < supportedWidths.Length; i++)
		{
			foreach(Resolution res in resolutions)
			{
				// The two arrays are paired by index, so entry i of widths goes with entry i of
				// heights (1366 with 768); both arrays must keep the same length and order.
				if(supportedWidths[i] == res.width && supportedHeights[i] == res.height)
				{	
					//Is this supported? then Clone the Selection List Items and populate the dropdown menu with what it should be
					SelectionList.ItemData populateDropDown = new SelectionList.ItemData();
					populateDropDown.text = res.width.ToString() + " x " + res.height.ToString();
					resolutionList.items.Add(populateDropDown);
				}
			}
		}

		//Get the resolution settings
		getScreenResolution();
	}

	//Check the value of the fullscreen toggle - do the same as Unity
	void Update()
	{
		if (fullScreenToggle.isOn)
		{
			// Inverted flag: 0 stores fullscreen on and 1 stores it off, matching the encoding
			// read back from the database; flipping it here without changing the load check would
			// invert the saved setting.
			fullScreen = 0;
		} 
		else 
		{
			fullScreen = 1;
		}
	}
	
	//Wait for the play button to be pressed
	public void hitLaunchButton()
	{
		//Use a private bool that doesn't let the player hit this more than once to the play game
		if(canHitButton)
		{
			//Call this the first time it is hit - then turn it off when playing
			canHitButton = false;

			//Play Game
			StartCoroutine(playGame());
		}
	}

	//Wait for the quit button to be clicked
	public void hitQuitButton()
	{
		//Close up
		Application.Quit();
	}
	
	//Check for anychange in the resolution list (via another script - SelectionList)
	public void changedResolution()
	{
		//Clean up the resolution string and split it into two integers
		string desiredResolution = resolutionList.selection.text;
		// Splitting "1280 x 720" on 'x' gives "1280 " and " 720"; int.Parse accepts the
		// surrounding spaces, so this relies on the list text keeping exactly one 'x'.
		string[] resolutionArray = desiredResolution.Split('x');

		//Store the resolution in the Private Variables
		currentResolutionWidth = int.Parse(resolutionArray[0]);
		currentResolutionHeight = int.Parse(resolutionArray[1]);
	}
	
	//Fetch all the information of the SQLite database
	void getScreenResolution()
	{
		//Open a connection to the database
		IDbConnection dbcon;
		dbcon = new SqliteConnection("URI=file:" + databasePath);
		dbcon.Open();

		//Create a command in the database
		IDbCommand dbcmd = dbcon.CreateCommand();
		
		//Call on the Resolution_Width column and read it - store it in a variable
		dbcmd.CommandText = "SELECT Resolution_Width FROM Global_Vars";
		// Each reader is closed before the command text changes, because one command is reused for
		// all three queries.
		IDataReader reader = dbcmd.ExecuteReader();
		// Only the first row of Global_Vars is read; on an empty table Read returns false and
		// GetInt32 then fails.
		reader.Read();
		currentResolutionWidth = reader.GetInt32(0);

		//Close and repeat for Height
		reader.Close();
		reader = null;
		dbcmd.CommandText = "SELECT Resolution_Height FROM Global_Vars";
		reader = dbcmd.ExecuteReader();
		reader.Read();
		currentResolutionHeight = reader.GetInt32(0);

		//Close and repeat for FullScreen
		reader.Close();
		reader = null;
		dbcmd.CommandText = "SELECT Resolution_Fullscreen FROM Global_Vars";
		reader = dbcmd.ExecuteReader();
		reader.Read();
		fullScreen = reader.GetInt32(0);

		//Close - turn off nullify all the variables
		reader.Close();
		reader = null;
		dbcmd.Dispose();
		dbcmd = null;
		dbcon.Close();
		dbcon = null;

		//Use an If statement to tell the UI whether to toggle this or not - based on what was just written in
		//Fullscreen = 0 means true, 1 means false
		if(fullScreen == 0)
		{
			fullScreenToggle.isOn = true;
		} 
		else 
		{
			fullScreenToggle.isOn = false;
		}

		//Select the saved resolution in the resolution list
		for (int i = 0; i < resolutionList.items.Count; i++)
		{
			// Matching is by text, so the saved size is selected only if the monitor reported it
			// and the filter kept it; otherwise the list selection is left unchanged.
			if(currentResolutionWidth + " x " + currentResolutionHeight == resolutionList.items[i].text)
			{
				resolutionList.selection = resolutionList.items[i];
				break;
			}
		}
	}
	
	//Reference the get and the above variables to play the game
	IEnumerator playGame()
	{
		//Lastly write back to the database to change the settings
		IDbConnection dbcon;
		dbcon = new SqliteConnection("URI=file:" + databasePath);
		dbcon.Open();
		
		IDbCommand dbcmd = dbcon.CreateCommand();

		//First update the width resolution
		dbcmd.CommandText = "UPDATE Global_Vars SET Resolution_Width = '" + currentResolutionWidth + "'";
		dbcmd.ExecuteNonQuery();
		
		//Second update the height resolution
		dbcmd.CommandText = "UPDATE Global_Vars SET Resolution_Height = '" + currentResolutionHeight + "'";
		dbcmd.ExecuteNonQuery();
		
		//Third update wether the game should be fullscreen or not
		dbcmd.CommandText = "UPDATE Global_Vars SET Resolution_Fullscreen = '" + fullScreen + "'";
		dbcmd.ExecuteNonQuery();

		//Close and nullify
		dbcmd.Dispose();
		dbcmd = null;
		dbcon.Close();
		dbcon = null;
		
		//Wait for a second
		yield return new WaitForSeconds(1f);
		
		//Play the Game
		Process.Start(Environment.CurrentDirectory + @"/" +"CrabCakesRescue.exe"); 
		
		//Close out this launcher
		Application.Quit ();
		
		yield return null;
	}
}
