/*
 * Property attribute holding an asset path and height, both fixed by its constructor.
 */
using UnityEngine;

public class ImageHeaderAttribute : PropertyAttribute
{
    public string AssetPath { get; }
    public int Height { get; }

    public ImageHeaderAttribute(string assetPath, int height)
    {
        AssetPath = assetPath;
        Height = height;
    }
}
