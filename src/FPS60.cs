/*
 * Caps the frame rate at 60, on mobile platforms only.
 */
using UnityEngine;

public class FPS60 : MonoBehaviour
{
    void Awake()
    {
        if (Application.isMobilePlatform)
        {
            Application.targetFrameRate = 60;
        }
    }
}
