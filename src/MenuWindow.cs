/*
 * Collects food picks in the menu popup, shows the sprites of the first three in three image
 * slots, then closes and passes the pick list to the restaurant screen. Start registers the static
 * instance that food toggles call, so picks work only after it has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuWindow : PopWindow {

    public List<Image> food = new List<Image>();
    /// <summary>
    /// Indices of every pick in click order, including any past three.
    /// </summary>
    private List<int> food_index = new List<int>();
    private int count;

    public static MenuWindow _instance;

    public override void Start()
    {
        base.Start();
        _instance = this; 
        count = 0;
        food_index.Clear();
    }

    public void SetFood(int index) {
        food_index.Add(index);
        count++;
        // This copy lets each load callback use its own pick number rather than the count at the
        // time the sprite arrives.
        int picked = count;
        string path = GameConfigs.GetStreamPath("BHUG4008/Level6/food/food_", index);
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, delegate (Sprite obj) {
            // Each pick fills the slot of its own number, whenever its sprite arrives; picks
            // beyond three are recorded but never shown.
            if (picked <= 3)
            {
                food[picked - 1].gameObject.SetActive(true);
                food[picked - 1].sprite = obj;
                food[picked - 1].SetNativeSize();
                ShowParticle(food[picked - 1].transform);
            }
            
            if (picked == 3) {
                StartCoroutine(CloseWindow());    
            }
        });
    }

    /// <summary>
    /// For example, picks 4, 2, 7 send [4, 2, 7], and the restaurant screen reads the first three
    /// as one-based sprite numbers.
    /// </summary>
    IEnumerator CloseWindow() {
        yield return new WaitForSeconds(1f);
        Close();
        RestaurantUI.Instance.FinishTool3(food_index);
    }

}
