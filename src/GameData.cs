using UnityEngine;

/// <summary>
/// Lazily created singleton holding progress and settings in memory, mirrored to PlayerPrefs under
/// fixed keys.
/// </summary>
public class GameData  {

	private const string FirstRunKey = "okddf45fg12xc1v5g2asd2df3bg1cxv3asd1asdc";
	private const string AudioSwitchKey = "r7c417ew5f26a1b6fgd458s2a1df5as6d5f454rv";
	private const string MaxAvailableKey = "dfkjksdfj454dgd14545dfg21d5f45dg1ds5gas5";
	private const string CompleteInfoKey = "df478g456df4g56d4sf8ghds5v14a5sd8f4ds845";
	private const string CharacterPositionKey = "df45f4gsdfg14tr125u5kiol4iol255a1cdc12xc";
	private const string CharacterName = "NerdyGirl";

    public int ToCompleteId = 0;

	private static GameData m_instance = null;
	#region  product in memory
	private bool m_AudioOn = true;
	private int m_maxAvailableId = 1;
	/// <summary>
	/// Six slots for levels 1 to 6; level ids are 1-based, so level n lives at index n-1.
	/// </summary>
	private int[] m_LevelsCompleteInfo = new int[6];
	private bool m_FirstRunApp = false;
	#endregion

	private GameData () {}
	
	public bool AudioOn {
		get {
			return m_AudioOn;
		}
	}

	public int MaxAvailableId {
		get {
			return m_maxAvailableId;
		}
	}

	public bool FirstRunApp {
		get {return m_FirstRunApp;}
	}

    public int CurrentLevelId = 1;

	public static GameData Instance {
		get {
			if (m_instance == null) {
				m_instance = new GameData ();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Must run before AudioOn, MaxAvailableId or isLevelComplete are read, or the in-memory
	/// defaults are returned.
	/// </summary>
	public void loadDatas() {
		int audioOn = PlayerPrefs.GetInt(AudioSwitchKey, 1);
		m_AudioOn = audioOn == 1?true:false;
		m_maxAvailableId = PlayerPrefs.GetInt(MaxAvailableKey, 0);
		string completeInfo = PlayerPrefs.GetString(CompleteInfoKey, string.Empty);
		initCompleteInfo(completeInfo);
	}

	/// <summary>
	/// Parses a string like "1-0-1-" into slots; the trailing dash gives an empty last part, which
	/// is skipped. Extra parts beyond six are ignored, and a non-numeric part makes int.Parse
	/// throw.
	/// </summary>
	private void initCompleteInfo(string completeInfoStr) {
		Debug.Log("get completeInfo--------->" + completeInfoStr);
		for(int i = 0; i < m_LevelsCompleteInfo.Length; i++) {
			m_LevelsCompleteInfo[i] = 0;
		}
		string[] levelComplete = completeInfoStr.Split(new char[]{'-'});
		for (int i = 0; i < levelComplete.Length; i ++) {
			if (i < m_LevelsCompleteInfo.Length) {
				if (levelComplete[i] != null && !levelComplete[i].Equals(string.Empty)) {
					int complete = int.Parse(levelComplete[i]);
					m_LevelsCompleteInfo[i] = complete;
				}
			}
		}
	}

	/// <summary>
	/// Stored 0 (or absent) means first run; setFirstRun(false) writes 1.
	/// </summary>
	public bool isFirstRun() {
		return PlayerPrefs.GetInt (FirstRunKey, 0) == 0 ? true : false;
	}

	public void setFirstRun(bool first) {
		int value = first ? 0 : 1;
		PlayerPrefs.SetInt (FirstRunKey, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Marks this session as the first launch in memory while persisting that later launches are
	/// not.
	/// </summary>
	public void initGameData() {
		m_FirstRunApp = true;
		setFirstRun (false);
	}

	public void setAudioOn(bool isOn) {
		m_AudioOn = isOn;
		int status = isOn ? 1 : 0;
		PlayerPrefs.SetInt (AudioSwitchKey, status);
		PlayerPrefs.Save();
	}

	public bool isLevelComplete(int levelId) {
		// Ids above six return false; an id of 0 or less would index below the array.
		if (levelId <= m_LevelsCompleteInfo.Length) {
			return m_LevelsCompleteInfo[levelId - 1] > 0 ? true : false;
		}
		return false;
	}

	/// <summary>
	/// Any value above 0 is stored as "1", so the persisted string keeps only complete or not.
	/// </summary>
	public void completeLevel(int levelId, int isComplete) {
		if (levelId > m_LevelsCompleteInfo.Length) {
			return;
		}
		m_LevelsCompleteInfo[levelId-1] = isComplete;
		string constructedStr = string.Empty;
		for (int i = 0; i < m_LevelsCompleteInfo.Length; i ++ ) {
			if (m_LevelsCompleteInfo[i] > 0) {
				constructedStr += "1-";
			} else {
				constructedStr += "0-";
			}
		}
		Debug.Log("construct completeInfo--------->" + constructedStr);
		PlayerPrefs.SetString(CompleteInfoKey, constructedStr);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Only ever raises the stored maximum, but 0 (GameManager.Reset) clears it; equal ids are
	/// rewritten, lower ones ignored.
	/// </summary>
	public void setMaxAvailableId(int levelId) {
		if (levelId < 0) {
			return;
		}
		if (levelId > 0 && levelId < m_maxAvailableId) {
			return;
		}
		m_maxAvailableId = levelId;
		PlayerPrefs.SetInt (MaxAvailableKey, levelId);
		PlayerPrefs.Save ();
	}

}
