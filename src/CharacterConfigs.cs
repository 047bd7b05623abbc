/*
 * Holds string constants for character animation names, wear slot names and atlas paths, and maps
 * a wear type and id to a slot name, slot list, atlas file or wear asset name. Lookups that match
 * no known case return an empty string or an empty array instead of throwing.
 */
using UnityEngine;

public class CharacterConfigs{

	public const string Blower = "blower";
	public const string Carry = "carry";
	public const string CarryAndJump = "carryandjump";
	public const string CarryAndJump2 = "carryandjump2";
	public const string Default = "default";
	public const string DefaultStatic = "default2";
	public const string DefaultCloseMouth = "default3";
	public const string Dizzy = "dizzy";
	public const string Dizzy2 = "dizzy2";
	public const string Eat = "eat";
	public const string Happy = "happy";
	public const string Left1 = "left_1";
	public const string Left2 = "left_2";
	public const string Right1 = "right_1";
	public const string Right2 = "right_2";
	public const string Scare = "scare";
	public const string Seefood = "seefood";
	public const string Sleep = "sleep";
	public const string TakeHeight = "takeheight";
	public const string Trying = "trying";
	public const string Walk = "walk";
	public const string Walkandsit = "walkandsit";
	public const string Walkandsit2 = "walkandsit2";
	public const string Hat = "hat_1";
	public const string Clothes = "cloth_1";
	public const string Glasses = "decoration_2";
	public const string Bowknot = "decoration_3";
	public const string SmallNecklace = "decoration_6";
	public const string BigNecklace = "decoration_7";

	public enum WearType
	{
		None = 0,
		Hat,
		Clothes,
		Decoration
	}

	public const string ClothesAtlasAssetFile = "clothes/cloth_Atlas";
	public const string HatsAtlasAssetFile = "hats/hat_Atlas";
	public const string DecosAtlasAssetFile = "decoretions/decoration_Atlas";

	public static string [] CharacterInLevels = new string[]{"common_character","common_character",
		"common_character", "common_character", "common_character", "common_character"};

	/// <summary>
	/// Takes a zero-based level index; any index outside the array logs and returns an empty
	/// string. All six entries hold the same name, so indices 0 to 5 all give common_character.
	/// </summary>
	public static string getPrefabByLevel(int level)
	{
		if (level < 0 || level >= CharacterInLevels.Length) {
			Debug.Log ("level not found :" + level);
			return string.Empty;
		}

		return CharacterInLevels [level];
	}

	/// <summary>
	/// wearId matters only for Decoration; Hat and Clothes always give their single slot, and None
	/// gives an empty string.
	/// </summary>
	public static string getSlotName(WearType wearType, int wearId)
	{
		if (wearType == WearType.Hat)
		{
			return Hat;
		}
		else if (wearType == WearType.Clothes)
		{
			return Clothes;
		}
		else if (wearType == WearType.Decoration)
		{
			// Decoration ids pick a slot by range: below 18 (negatives included) gives Glasses, 18
			// to 19 Bowknot, 20 to 21 SmallNecklace, 22 and above BigNecklace. For example, id 19
			// gives decoration_3.
			if (wearId < 18)
				return Glasses;
			else if (wearId < 20)
				return Bowknot;
			else if (wearId < 22)
				return SmallNecklace;
			else
				return BigNecklace;
		}

		return string.Empty;
	}

	/// <summary>
	/// Lists every slot a wear type can fill; the Decoration list covers all four slots that
	/// getSlotName chooses from, and None gives an empty array.
	/// </summary>
	public static string[] getSlotNames(WearType wearType)
	{
		if (wearType == WearType.Hat)
		{
			return new string[]{Hat};
		}
		else if (wearType == WearType.Clothes)
		{
			return new string[]{Clothes};
		}
		else if (wearType == WearType.Decoration)
		{
			return new string[]{Glasses, Bowknot, SmallNecklace, BigNecklace};
		}		

		return new string[0];
	}
		

	public static string getAtlasAssetFile(WearType wearType)
	{
		string atlasFile = string.Empty;
		switch (wearType)
		{
			case WearType.Clothes:
				atlasFile =  ClothesAtlasAssetFile;
				break;
			case WearType.Hat:
				atlasFile =  HatsAtlasAssetFile;
				break;
			case WearType.Decoration:
				atlasFile =  DecosAtlasAssetFile;
				break;
			default:
				break;
		}
		return atlasFile;
	}


	/// <summary>
	/// Gets the wear path.
	/// </summary>
	/// <param name="wearType">Wear type.</param>
	/// <param name="id">Identifier.</param>
	public static string getWearPath(WearType wearType , int id)
	{
		// Appends the id to a type prefix with no range check, so Hat with id 3 gives hat_3; None
		// gives an empty string.
		string wearPath = string.Empty;
		switch (wearType)
		{
		case WearType.Clothes:
			wearPath =  "cloth_" + id;
			break;
		case WearType.Hat:
			wearPath = "hat_" + id;
			break;
		case WearType.Decoration:
			wearPath = "decoration_" + id;
			break;
		default:
			break;
		}
		return wearPath;
	}

}
