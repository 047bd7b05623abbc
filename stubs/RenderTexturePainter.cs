// Stand-in for RenderTexturePainter, the paint canvas of the eye-shadow window: nothing is painted; it
// records its strokes and clears, and canvasMat.mainTexture is its render texture.
using System.Collections.Generic;
using UnityEngine;

public class RenderTexturePainter : MonoBehaviour
{
    public float canvasAlpha = 1f;
    public bool isErase;
    public Texture sourceTexture;
    public RenderTexture renderTexture;
    public Material canvasMat;
    public Material penMat;

    /// <summary>Screen positions of the strokes since the last clear.</summary>
    public List<Vector3> strokes = new List<Vector3>();
    public int clearCount;

    private void Awake()
    {
        if (renderTexture == null)
        {
            renderTexture = new RenderTexture(512, 512, 0);
        }
        if (canvasMat == null)
        {
            canvasMat = new Material();
        }
        if (penMat == null)
        {
            penMat = new Material();
        }
        canvasMat.mainTexture = renderTexture;
    }

    public void Drawing(Vector3 screenPos, Camera camera, bool drawLine)
    {
        strokes.Add(screenPos);
    }

    /// <summary>Draws a canvas material (another painter's stroke) onto the target at one point.</summary>
    public void ClickDraw(Vector3 screenPos, Camera camera, RenderTexture target, float brushScale, Material material)
    {
        strokes.Add(screenPos);
    }

    public void EndDraw()
    {
    }

    public void ClearCanvas()
    {
        strokes.Clear();
        clearCount++;
    }
}
