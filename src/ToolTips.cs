using UnityEngine;

/// <summary>
/// The hint shown over a tool's target; Indicators places instances of it.
/// </summary>
public class ToolTips : MonoBehaviour
{
    public enum Direction
    {
        /// <summary>
        /// As the prefab faces.
        /// </summary>
        FACE_DEFAULT
    }
}
