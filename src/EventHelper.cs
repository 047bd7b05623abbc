/*
 * Holds the screen names used to switch modules, and a helper that logs a screen name and passes
 * it, with an optional flag, to ModuleManager.Instance.EnterModule.
 */
using UnityEngine;

public class EventHelper {

	public static string[] LevelScreenNames = new string[] { 
		"comb1.0_core_cleaning_room", 
		"comb1.0_core_dressup_boy", 
		"comb1.0_core_car_repair", 
		"comb1.0_core_makeup", 
		"comb1.0_core_movie_date", 
		"comb1.0_core_dinner_date", 
		"comb1.0_core_spa"
	};

	public const string ScreenName_Studio = "comb1.0_studio";
	public const string ScreenName_Home = "comb1.0_home";
	public const string ScreenName_Story = "comb1.0_story";
	public const string ScreenName_Map = "comb1.0_map";
	/// <summary>
	/// The flag defaults to false and is passed to EnterModule unchanged.
	/// </summary>
	public static void sendScreenEvent(string _eventName,bool isShowCBCP = false)
	{

		Debug.Log("ScreenEvent-------->" + _eventName);
		ModuleManager.Instance.EnterModule (_eventName,isShowCBCP);
	}
}
