/*
 * Holds asset path strings for sound clips that other classes pass to AudioManager, such as
 * Sound_Button in ButtonScale. The Open_Story constants name the narration clips that StoryManager
 * plays and stops, although StoryManager writes the same paths out as literals, so a renamed clip
 * must be changed in both places.
 */
using UnityEngine;

public class SoundConfigs {

	public const string Sound_Pop_Up_Open = "ELVOTEC4008/Sound/UI/pop_up_open";
	public const string Sound_Pop_Up_Close = "ELVOTEC4008/Sound/UI/pop_up_close";
	public const string Sound_ClickBtn = "ELVOTEC4008/Sound/UI/button";
	public const string Sound_Camera = "ELVOTEC4008/Sound/UI/camera4";
	public const string Sound_ToolFinish = "ELVOTEC4008/Sound/UI/shiny";
	public const string Sound_LevelFinish = "ELVOTEC4008/Sound/UI/magicfinish";
	public const string Sound_LevelFailed = "ELVOTEC4008/Sound/UI/Menu_FailError09";
	public const string Sound_RopeSwing = "ELVOTEC4008/Sound/UI/RopeSwing";
	public const string Sound_ToolDoneIcon = "ELVOTEC4008/Sound/UI/pencil";
	public const string Sound_Heart = "ELVOTEC4008/Sound/UI/heart";
	public const string Sound_Button = "ELVOTEC4008/Sound/UI/button36";
	public const string Sound_ToolPlate = "ELVOTEC4008/Sound/Common/RopeSwing";
	public const string Sound_Logo = "ELVOTEC4008/Sound/Home/logo";
	public const string Sound_PlayVoice = "ELVOTEC4008/Sound/Home/play";

	/// <summary>
	/// These paths contain spaces and must match the clip asset names character for character.
	/// </summary>
	public const string Open_Story_1_1 = "ELVOTEC4008/Sound/OpenStory/open story1-1";
	public const string Open_Story_1_2 = "ELVOTEC4008/Sound/OpenStory/open story1-2";
	public const string Open_Story_2 = "ELVOTEC4008/Sound/OpenStory/open story2";
	public const string Open_Story_3 = "ELVOTEC4008/Sound/OpenStory/open story3";
	
}
