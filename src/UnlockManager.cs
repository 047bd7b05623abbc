/*
 * A lazily created singleton, not a MonoBehaviour, that keeps progress and unlock state in
 * PlayerPrefs. Purchases are flags of 1 under IAP ids, and they drive the full-version,
 * decoration, level, map and icon checks. Single icons and tools can instead be unlocked for 24
 * hours by storing the current DateTime ticks under their id. The class also holds the static
 * current level and counters for the rate prompt, completed levels and level entries.
 */
using UnityEngine;
using System;

public class UnlockManager {
    /// <summary>
    /// Static, so it outlives scene changes; Init reloads it from PlayerPrefs and SaveCurrentlv
    /// writes it back.
    /// </summary>
    public static int currentLv = 1;

	private static UnlockManager m_instance;
	public static UnlockManager instance {
		get {
			if (m_instance == null) {
				m_instance = new UnlockManager ();
			}
			return m_instance;
		}
	}

	public void Init() {
        currentLv = PlayerPrefs.GetInt("CurrentLv", 1);
	}

    //SaveCurrentLv.
    public void SaveCurrentlv(){
        PlayerPrefs.SetInt("CurrentLv", currentLv);
        PlayerPrefs.Save();
    }

	public int GetUnlockMapLevel() {
		return PlayerPrefs.GetInt ("UnlockMapLevel", 1);
	}

	public void SetUnlockMapLevel(int value) {
		// Only ever raises the stored value: with 3 stored, 2 is ignored and 5 is saved.
		if (GetUnlockMapLevel () < value) {
			PlayerPrefs.SetInt ("UnlockMapLevel", value);
			PlayerPrefs.Save ();
		}
	}

	//当关卡完成时保存
	public void SaveAllLevelFinished() {
		PlayerPrefs.SetInt ("allLevelFinished", 1);
		PlayerPrefs.Save ();
	}

	public int GetAllLevelFinished() {
		return PlayerPrefs.GetInt ("allLevelFinished", 0);
	}

	//重置关卡
	public void ResetMapLevel() {
		// Resets the level-progress keys and leaves purchase flags and timed unlocks in place.
		currentLv = 1;
		PlayerPrefs.SetInt ("UnlockMapLevel", 1);
		PlayerPrefs.SetInt ("CurrentLv", currentLv);
		PlayerPrefs.SetInt ("allLevelFinished", 0);
		PlayerPrefs.Save ();
	}
		
	//解锁所有
	public bool GetUnlockFullVersion() {
        // True for the all pack, or when decorations and levels are owned and ads were removed by
        // purchase. The levels flag is read under the literal key IAPID_LEVELS, as
        // SaveUnlockAllLevel writes it, not through GetIAPID.
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            return true;
        } else if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1 && 
                 PlayerPrefs.GetInt("IAPID_LEVELS", 0) == 1 && PluginManager.Instance.IsAdRemovedByIAP)
        {
            return true;
        } else {
			return false;
		}
	}

	//解锁所有
	public void SaveUnlockFullVersion() {
        PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_ALL"), 1);
		PlayerPrefs.Save ();
	}

	//解锁装饰
	public bool GetUnlockAllContent() {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1 || PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1)
        {
            return true;
        }
        return false;
	}

	//解锁装饰
	public void SaveUnlockAllContent() {
        PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 1);
		PlayerPrefs.Save ();
	}

	//解锁关卡
	public bool GetUnlockAllLevel() {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1 || PlayerPrefs.GetInt("IAPID_LEVELS", 0) == 1)
        {
			return true;
		} 
		return false;
	}
		
	//解锁关卡
	public void SaveUnlockAllLevel() {
		PlayerPrefs.SetInt ("IAPID_LEVELS", 1);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// A map scene opens with the full version or all levels; otherwise it needs a per-scene flag
	/// above 0, as written by SaveMapSceneUnlocked.
	/// </summary>
	public bool GetMapSceneUnlockStatus(string id) {
		if (GetUnlockFullVersion ()) {
			return true;
		} else if (GetUnlockAllLevel ()) {
			return true;
		} else {
			return PlayerPrefs.GetInt (id, 0) > 0;
		}
	}

	public void SaveMapSceneUnlocked(string id) {
		PlayerPrefs.SetInt (id, 1);
		PlayerPrefs.Save ();
	}

	public bool GetSideIconUnlockStatus(LockIcon icon) {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"),0) == 1)
        {
			return true;
		} else if (icon.type == LockType.Decorations && 
            PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"),0) == 1) {
			return true;
		} else if (icon.type == LockType.Level && 
            PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_LEVELS"),0) == 1) {
			return true;
		} else  if(!string.IsNullOrEmpty(icon.id) && PlayerPrefs.HasKey(icon.id)) {
			// The key holds DateTime.Now.Ticks as text, as written by SaveSideIconUnlock or
			// SaveById. Ticks are 100 ns, so the difference times 1e-7 gives seconds and dividing
			// by 3600 gives hours. A save 12 hours ago gives 432,000,000,000 ticks, which is
			// 43,200 s or 12 h, so the icon is still unlocked; at 24 h or more the method returns
			// false.
			long lastTick = long.Parse(PlayerPrefs.GetString(icon.id));
			if (((DateTime.Now.Ticks - lastTick) * 0.0000001f) / 3600  < 24f) {
				return true;
			}
		}
		return false;
	}

	public void SaveSideIconUnlock(LockIcon icon) {
		if (!string.IsNullOrEmpty (icon.id)) {
			Debug.Log ("Save ID" + icon.id);
			PlayerPrefs.SetString (icon.id, DateTime.Now.Ticks.ToString ());
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Writes the same timestamp format as SaveSideIconUnlock for any id, so the 24-hour checks
	/// accept it.
	/// </summary>
	public void SaveById(string id) {
		if (!string.IsNullOrEmpty (id)) {
			PlayerPrefs.SetString (id, DateTime.Now.Ticks.ToString ());
			PlayerPrefs.Save ();
		}
	}

	public bool GetToolUnlockStatus(LockIcon icon) {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"),0) == 1)
        {
			return true;
		} else if (PlayerPrefs.GetInt("IAPID_LEVELS",0) == 1) {
			return true;
		} else  if(!string.IsNullOrEmpty(icon.id) && PlayerPrefs.HasKey(icon.id)) {
			long lastTick = long.Parse(PlayerPrefs.GetString(icon.id));
			if (((DateTime.Now.Ticks - lastTick) * 0.0000001f) / 3600  < 24f) {
				return true;
			}
		}
		return false;
	}

	public void SaveToolUnlock(LockIcon icon) {
		if (!string.IsNullOrEmpty (icon.id)) {
			PlayerPrefs.SetString (icon.id, DateTime.Now.Ticks.ToString ());
			PlayerPrefs.Save ();
		}
	}

	//rate us
	public void SaveRateused() {
		PlayerPrefs.SetInt ("rate_us", 1);
		PlayerPrefs.Save ();
	}

	public bool GetRateused() {
		return PlayerPrefs.GetInt ("rate_us", 0) == 1;
	}
		
	public void SaveLvCompleteCount() {
		// A read-then-write increment; ResetLvCompleteCount sets the count back to 0.
		PlayerPrefs.SetInt ("lv_complete_count", GetLvCompleteCount () + 1);
		PlayerPrefs.Save ();
	}

	public void ResetLvCompleteCount() {
		PlayerPrefs.SetInt ("lv_complete_count", 0);
		PlayerPrefs.Save ();
	}

	public int GetLvCompleteCount() {
		return PlayerPrefs.GetInt ("lv_complete_count", 0);
	}

	public void SaveLvInCount() {
		PlayerPrefs.SetInt ("lv_in", GetLvInCount () + 1);
		PlayerPrefs.Save ();
	}

	public int GetLvInCount() {
		return PlayerPrefs.GetInt ("lv_in", 0);
	}
		
}
