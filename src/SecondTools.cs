using UnityEngine;

/// <summary>
/// The plate of second-step choices: one child group a step (Desk, WallDecoration, BedSheet,
/// Mouth, HairColor, ...).
/// </summary>
public class SecondTools : ToolsPlate
{
    /// <summary>
    /// Shows the child group called name and hides the others.
    /// </summary>
    public void ShowSecondTool(string name)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child.name == name);
        }
    }
}
