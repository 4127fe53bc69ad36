using UnityEngine;

/// <summary>
/// 文件工具
/// </summary>
public class FileUtils
{
    /// <summary>
    /// Bundles ship under the streaming assets' Assetbundles folder, as GameConfig.LocalBundlePath
    /// names it inside the package.
    /// </summary>
    public static string GetAssetBundlePath(string fileName)
    {
        return Application.streamingAssetsPath + "/Assetbundles/" + fileName;
    }
}
