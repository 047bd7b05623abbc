using UnityEngine;

/// <summary>
/// A tool that washes away the foam of foamTools within clearRadius (world units) of its
/// trigger point; ShowerTool does the washing as it is dragged.
/// </summary>
public class FoamCleanToolNoHand : BaseTool
{
    public FoamToolNoHand[] foamTools;
    public float clearRadius;
}
