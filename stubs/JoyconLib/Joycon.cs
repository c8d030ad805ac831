// Stand-in for the Joy-Con controller library (Joycon, JoyconManager in the global namespace). No
// controller is read: the host connects Joycon objects and sets their stick, gyro, accel,
// orientation and buttons. Written from the scripts' calls only.
using System.Collections.Generic;
using UnityEngine;

public class Joycon
{
    public enum Button { DPAD_DOWN, DPAD_RIGHT, DPAD_LEFT, SL, SR, SHOULDER_2 }

    /// <summary>Host side: the controller's readings.</summary>
    public float[] stick = { 0f, 0f };
    public Vector3 gyro, accel;
    public Quaternion orientation = Quaternion.identity;
    readonly HashSet<Button> held = new HashSet<Button>(), now = new HashSet<Button>(), before = new HashSet<Button>();

    /// <summary>Host side: holds or releases a button; seen from the next frame.</summary>
    public void SetButton(Button b, bool down)
    {
        if (down) held.Add(b); else held.Remove(b);
    }

    internal void Latch()
    {
        before.Clear(); before.UnionWith(now);
        now.Clear(); now.UnionWith(held);
    }

    public float[] GetStick() => stick;
    public Vector3 GetGyro() => gyro;
    public Vector3 GetAccel() => accel;
    public Quaternion GetVector() => orientation;
    public bool GetButton(Button b) => now.Contains(b);
    public bool GetButtonDown(Button b) => now.Contains(b) && !before.Contains(b);
    public bool GetButtonUp(Button b) => !now.Contains(b) && before.Contains(b);
    /// <summary>The orientation becomes identity.</summary>
    public void Recenter() => orientation = Quaternion.identity;
}

public class JoyconManager : MonoBehaviour
{
    public static JoyconManager Instance { get; internal set; }
    /// <summary>The connected controllers; empty until the host connects one.</summary>
    public List<Joycon> j = new List<Joycon>();

    void Awake() => Instance = this;
}
