/*
 * Exposes the streaming-assets folder path with a trailing slash, ready for appending file names.
 */
using UnityEngine;

public class FileUtil
{
    public static string streamingAssetPath = Application.streamingAssetsPath + "/";
}
