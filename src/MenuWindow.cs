using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu popup that takes exactly three dish picks and hands their indices to the level.
/// </summary>
public class MenuWindow : PopWindow {

    public List<Image> food = new List<Image>();
    private List<int> food_index = new List<int>();
    private int count;

    /// <summary>
    /// Set in Start; FoodItem relies on it being the open window.
    /// </summary>
    public static MenuWindow _instance;

    public override void Start()
    {
        base.Start();
        _instance = this; 
        count = 0;
        food_index.Clear();
    }

    public void SetFood(int index) {
        // Indices are 1-based; FinishTool3 subtracts one to reach food_sp.
        food_index.Add(index);
        count++;
        string path = GameConfigs.GetStreamPath("BHUG4008/Level6/food/food_", index);
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, delegate (Sprite obj) {
            // count is read when the sprite arrives, not when it was picked, so a fourth pick
            // before loading finishes can shift slots; picks beyond three are recorded but never
            // shown.
            if (count <= 3)
            {
                food[count - 1].gameObject.SetActive(true);
                food[count - 1].sprite = obj;
                food[count - 1].SetNativeSize();
                ShowParticle(food[count - 1].transform);
            }
            
            if (count == 3) {
                StartCoroutine(CloseWindow());    
            }
        });
    }

    IEnumerator CloseWindow() {
        yield return new WaitForSeconds(1f);
        Close();
        RestaurantUI.Instance.FinishTool3(food_index);
    }

}
