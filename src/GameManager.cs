/*
 * A singleton carries one session's dress-up choices and level unlock state between scenes.
 * levelClick holds seven flags, all true at construction; SetLevelClickState opens every index up
 * to a given level. SetMaxLevel moves progress forward through GameData, remembers the newly
 * reached level and flags the game finished at level 6. Reset clears the choices and the stored
 * maximum so only the first level stays clickable. AdAreaHeight is zero once ads were removed by
 * purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{

    [HideInInspector]
    public List<bool> levelClick;
    [HideInInspector]
    public int eyeLineIndex;
    [HideInInspector]
    public int eyeLashIndex;
    [HideInInspector]
    public int lipColorIndex;
    [HideInInspector]
    public int blusherIndex;
    [HideInInspector]
    public Texture eyeshadowTexture;
    [HideInInspector]
    public int hairColorIndex;
    [HideInInspector]
    public bool CanDress;
    [HideInInspector]
    public int dressUpIndex;
    [HideInInspector]
    public int dressDownIndex;
    [HideInInspector]
    public int dressIndex;
    [HideInInspector]
    public int shoesIndex;
    [HideInInspector]
    public int bagIndex;
    [HideInInspector]
    public int curArrowIndex;
    [HideInInspector]
    public int newLevelIndex;
    [HideInInspector]
    public string Level3BGMpath;
    [HideInInspector]
    public string Level5BGMpath;
    [HideInInspector]
    public Color Level6BGColor; 
    [HideInInspector]
    public GameObject Level6PaintObj;
    [HideInInspector]
    public bool gameFinish;
    public bool HomeTOMap = true;
    /// <summary>
    /// Starts with all seven levels clickable and every dress-up choice at its default.
    /// </summary>
    GameManager()
    {
        levelClick = new List<bool>();
        levelClick.Add(true);
        levelClick.Add(true);
        levelClick.Add(true);
        levelClick.Add(true);
        levelClick.Add(true);
        levelClick.Add(true);
        levelClick.Add(true);

        ResetDress();
        gameFinish = false;
        HomeTOMap = true;
        newLevelIndex = 0;
}
    void ResetDress()
    {
        eyeLashIndex = 0;
        lipColorIndex = 0;
        blusherIndex = 0;
        hairColorIndex = 0;
        eyeLineIndex = 0;
        dressUpIndex = 0;
        dressDownIndex = 0;
        dressIndex = 0;
        shoesIndex = 0;
        bagIndex = 0;
        eyeshadowTexture = null;
        // Arrow index starts at 1, unlike the other indices, which start at 0.
        curArrowIndex = 1;
        Level3BGMpath = string.Empty;
        Level5BGMpath = string.Empty;
        // RGB bytes 49, 8, 13 scaled into the 0 to 1 range Color expects.
        Level6BGColor = new Color(49f/255f, 8f/255f, 13f/255f);
        Level6PaintObj = null;
        CanDress = false;
    }
    public void Reset()
    {
        ResetDress();
        // Passes 0, the only value below the current maximum that setMaxAvailableId accepts, so
        // the stored maximum is cleared.
        GameData.Instance.setMaxAvailableId (0);
        SetLevelClickState(0);
        gameFinish = false;
        curArrowIndex = 1;
        newLevelIndex = 0;
    }
    public void SetLevelClickState(int level)
    {
        // Example: level 2 with seven entries gives true, true, true, then four false; level 0
        // leaves only index 0 open.
        for(int i =0;i <levelClick.Count;i++)
        {
            if(i <= level)
            {
                levelClick[i] = true;
            }
            else
            {
                levelClick[i] = false;
            }
        }
    }
    public void SetMaxLevel(int levelId)
    {
        int maxLevel = GameData.Instance.MaxAvailableId;
        // Example: with a stored maximum of 3, levelId 3 sets newLevelIndex to 3 and rewrites the
        // maximum, while levelId 2 sets newLevelIndex to 0 and changes nothing else; reaching 6
        // also sets gameFinish.
        if (levelId >= maxLevel) {
            newLevelIndex = levelId;
            GameData.Instance.setMaxAvailableId(levelId);
            SetLevelClickState(levelId);
            if(levelId == 6)
            {
                gameFinish = true;
            }
        } else {
            newLevelIndex = 0;
        }
    }
    public static float AdAreaHeight
    {
        get
        {
            if (PluginManager.Instance.IsAdRemovedByIAP)
            {
                return 0;
            }
            else
            {
                return UIManager.AdAreaHeight;
            }
        }
    }
}
