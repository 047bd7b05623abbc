using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Scene object that saves the screen to a file and reads it back in a later level.
/// </summary>
public class ScreenShoot : MonoBehaviour
{
    public static ScreenShoot _instance;

    private static string FilePath
    {
        get { return Application.persistentDataPath + "/ScreenShoot.png"; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The screen is read once the frame has been drawn.
    /// </summary>
    public void StartCapture()
    {
        StartCoroutine(Capture());
    }

    private IEnumerator Capture()
    {
        yield return new WaitForEndOfFrame();
        Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        File.WriteAllBytes(FilePath, shot.EncodeToPNG());
    }

    /// <summary>
    /// Null when no capture was saved.
    /// </summary>
    public Texture2D LoadTexture()
    {
        if (!File.Exists(FilePath))
        {
            return null;
        }
        Texture2D shot = new Texture2D(2, 2);
        shot.LoadImage(File.ReadAllBytes(FilePath));
        return shot;
    }
}
