/*
 * Gathers scene names, window names, purchase keys and asset path prefixes as constants, and
 * resolves a purchase key to a store product id. GetIAPID returns a product id only on Android
 * when the Android-side platformCode is 32. Every other platform, code or key yields an empty
 * string. GetStreamPath joins a prefix, an index and .png, which fits the Level4 and Level6
 * prefixes that end in an underscore.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameConfigs {

	/// <summary>
	/// Product ids returned by GetIAPID for the four keys below; they are private, so callers reach
	/// them only through the key lookup.
	/// </summary>
	private const string IAPID_ALL_GP = "com.pelmeren.vampire.princess.prom.unlockall";
	private const string IAPID_PACK_LEVEL_GP = "com.pelmeren.vampire.princess.prom.levels";
	private const string IAPID_PACK_DECORATION_GP = "com.pelmeren.vampire.princess.prom.decorations";
	private const string IAPID_PACK_NOADS_GP = "com.pelmeren.vampire.princess.prom.noads";

	//scene
	public const string LOADING_SCENE = "Loading";
	/// <summary>
	/// Scene names; StoryManager stores MAP_SCENE or LEVEL1_SCENE in LoadingManager.SCENE_NAME,
	/// then loads LOADING_SCENE.
	/// </summary>
	public const string HOME_SCENE = "HomePage";
	public const string MAP_SCENE = "Map";
	public const string LEVEL_STORY = "LevelStory";
	public const string STORY_SCENE = "StoryPage";
	public const string LEVEL1_SCENE = "Level1_BedDecoration";
	public const string LEVEL2_SCENE = "Level2_BoyDressUp";
	public const string LEVEL3_SCENE = "Level3_Car";
	public const string LEVEL4_SCENE = "Level4_FaceDecoration";
	public const string LEVEL5_SCENE = "Level5_Cinema";
	public const string LEVEL6_SCENE = "Level6_Restaurant";
	public const string LEVEL7_SCENE = "Level7_Remover";

	public const string Privacy_Url = "https://studio.example/privacy/";

	//task window
	public const string  Task_Window = "TaskWindow";

	/// <summary>
	/// Window name constants; lookups compare these values, so a value must stay in step with
	/// whatever name it is matched against.
	/// </summary>
	public const string  RATE_US = "RateUs";
	public const string  RATE_US2 = "RateUs2";
	public const string  STORE = "Store";
	public const string  MINI_STORE = "MiniStore";
	public const string  Back_Window = "BackWindow";
	public const string  Photo_Window = "PhotoWindow";
	public const string  Alter_Window = "AlertPanel";

	public const string Boy_Hair_Window = "BoyHairWindow";
	public const string Flower_Window = "FlowerWindow";
	public const string Electric_Box_Window = "ElectricBoxWindow";
	public const string Glass_Window = "GlassWindow";
	public const string Light_Window = "LightWindow";
	public const string  Eye_Window = "EyeWindow";
	public const string  Shoes_Windwo = "ShoesWindow";
	public const string Gas_Window = "GasWindow";
	public const string Remote_Control_Window = "RemoteControlWindow";
	public const string Popcorn_Window = "PopcornWindow";
	public const string Candy_Window = "CandyWindow";
	public const string Menu_Window = "MenuWindow";
	public const string Red_Wine_Window = "RedWineWindow";
	public const string TableWare_Window = "TableWareWindow";



	//Iap key
	public const  string IAP_ITEM_ALL_KEY = "IAPID_ALL"; 
	/// <summary>
	/// Keys passed to GetIAPID; each maps to exactly one private product id, and any other string
	/// maps to an empty string.
	/// </summary>
	public const  string IAP_ITEM_LEVELS_KEY = "IAPID_LEVELS";
	public const  string IAP_ITEM_DECORATION_KEY = "IAPID_DECORATION";
	public const  string IAP_ITEM_NOADS_KEY = "IAPID_NOADS";

	/// <summary>
	/// Path prefixes that GetStreamPath completes with an index and .png. For example, EyeShadow
	/// with 2 gives the eyeshadow_2.png path in the same folder.
	/// </summary>
	public const string  EyeShadow = "ELVOTEC4008/Level4/eyeshadow/eyeshadow_";
	public const string EyeLine = "ELVOTEC4008/Level4/eyeline/bigeyeline_";
	public const string SmallEyeLine = "ELVOTEC4008/Level4/eyeline/smalleyeline_";
	public const string EyeLashOpen = "ELVOTEC4008/Level4/eyelash/bigeyelashopen_";
	public const string SmallEyeLashOpen = "ELVOTEC4008/Level4/eyelash/smalleyelashopen_";
	public const string EyeLashClose = "ELVOTEC4008/Level4/eyelash/bigeyelashclose_";
	public const string SmallEyeLashClose = "ELVOTEC4008/Level4/eyelash/smalleyelashclose_";
	public const string MouthFigure_Up = "ELVOTEC4008/Level4/mouthfigure/mouthfigureup_";
	public const string MouthFigure_Down = "ELVOTEC4008/Level4/mouthfigure/mouthfiguredown_";
	public const string Small_MouthFigure_Up = "ELVOTEC4008/Level4/smallmouthfigure/smallmouthfigureup_";
	public const string Small_MouthFigure_Down = "ELVOTEC4008/Level4/smallmouthfigure/smallmouthfiguredown_";
	public const string Blusher = "ELVOTEC4008/Level4/blusher/bigblusher_";
	public const string Small_Blusher = "ELVOTEC4008/Level4/blusher/smallblusher_";
	public const string MouthStyle_Up = "ELVOTEC4008/Level4/mouthstyle/mouthstyleup_";
	public const string MouthStyle_Down = "ELVOTEC4008/Level4/mouthstyle/mouthstyledown_";
	public const string SmallMouthStyle_Up = "ELVOTEC4008/Level4/smallmouthstyle/smallmouthstyleup_";
	public const string SmallMouthStyle_Down = "ELVOTEC4008/Level4/smallmouthstyle/smallmouthstyledown";
	public const string Sticker = "ELVOTEC4008/Level6/sticker/sticker_";
	public const string Food = "ELVOTEC4008/Level6/food/food_";
	public const string Eye_Paint = "Eye";


	public static string GetIAPID(string key)
	{
		if (Application.platform == RuntimePlatform.Android) {
			// Reads the static int field platformCode from the Android-side object that
			// AndroidHelper returns; only the value 32 enables the mapping below.
			int platformCode = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");

			if (platformCode == 32) {
				switch (key) {
				case IAP_ITEM_ALL_KEY:
					return IAPID_ALL_GP;
				case IAP_ITEM_LEVELS_KEY:
					return IAPID_PACK_LEVEL_GP;
				case IAP_ITEM_DECORATION_KEY:
					return IAPID_PACK_DECORATION_GP;
				case IAP_ITEM_NOADS_KEY:
					return IAPID_PACK_NOADS_GP;
				// Unknown keys give an empty string, just as other platforms and other codes do.
				default:
					return string.Empty;
				}
			}
		}
		return string.Empty;
	}

	public static string GetStreamPath(string path , int index)
	{
		// Concatenates with no separator, so path must already end in any separator wanted: "a/b_"
		// with index 5 gives "a/b_5.png".
		return  path + index + ".png";
	}

}
