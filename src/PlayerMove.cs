using System.Collections.Generic;
using UnityEngine;
using CriWare;
using CriWare.Assets;

/// <summary>
/// Rotates the body to controller jc_ind's orientation and pushes it with a force of 4000 along its
/// local up axis, given each frame in proportion to the frame's share of a physics step.
/// </summary>
public class PlayerMove : MonoBehaviour
{
    //リスト化された Joyconインスタンス
    private List<Joycon> joycons;

    public float[] stick;
    public Vector3 gyro;
    public Vector3 accel;
    public Quaternion orientation;
    public int jc_ind;

    Rigidbody rb;

    Vector3 kakudo;

    // Start is called before the first frame update
    void Start()
    {
        gyro = Vector3.zero;
        accel = Vector3.zero;

        // JoyconManager からリストを取得
        joycons = JoyconManager.Instance.j;

        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Joyconリスト　指定インスタンス　取得
        Joycon j = joycons[jc_ind];
        stick = j.GetStick();
        gyro = j.GetGyro();
        accel = j.GetAccel();

        // Joyconのクオータニオン　を　プレイヤーの向きクオータニオン　適用
        orientation = j.GetVector();
        // kakudo holds the Euler angles taken before the W/X swap below.
        kakudo = orientation.eulerAngles;

        // Reset
        if (j.GetButtonDown(Joycon.Button.DPAD_DOWN))
        {
            j.Recenter();
        }

        // W軸とX軸を入れ替える
        (orientation.w, orientation.x) = (orientation.x, orientation.w);

        // 機体の上方向に力を加える
        rb.AddRelativeForce(Vector3.up * 4000 * Time.deltaTime / Time.fixedDeltaTime, ForceMode.Force); // 前進させる場合

        // Joyconのクオータニオンを適用

        gameObject.transform.rotation = orientation;
    }
}
