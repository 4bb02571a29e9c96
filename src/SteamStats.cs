using UnityEngine;
using System.Collections;

/// <summary>
/// Counts toward the achievements; no Steam service is called.
/// </summary>
public static class SteamStats {

	public static int powerupsUsed;
	public static int shellsShed;

	public static void updateAchievements(int id) {
		if(id == 10) {
			powerupsUsed++;
		} else if(id == 11) {
			shellsShed++;
		}
	}
}
