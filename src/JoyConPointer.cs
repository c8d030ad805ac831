/*
 * Rotates this object to follow the orientation of the controller at index jc_ind and recentres it
 * on a D-pad down press. At Start it removes itself if too few controllers are connected.
 */
using System.Collections.Generic;
using UnityEngine;
using CriWare;
using CriWare.Assets;

public class JoyConPointer : MonoBehaviour
{
    // リスト化された Joycon インスタンス
    private List<Joycon> joycons;

    public float[] stick;
    public Vector3 gyro;
    public Vector3 accel;
    public int jc_ind;
    public Quaternion orientation;

    void Start()
    {
        gyro = Vector3.zero;
        accel = Vector3.zero;

        // JoyconManager からリストを取得
        joycons = JoyconManager.Instance.j;

        // リスト内の Joycon を必要に応じて初期化
        if (joycons.Count < jc_ind + 1)
        {
            Destroy(gameObject); // 十分な Joycon が検出されなかった場合にオブジェクトを削除
        }
    }

    void Update()
    {
        // Joycon が接続されている場合にその値を取得して適用
        if (joycons.Count > jc_ind)
        {
            Joycon j = joycons[jc_ind];

            // リセット処理などのボタン入力をチェック
            if (j.GetButtonDown(Joycon.Button.DPAD_DOWN))
            {
                j.Recenter();
            }

            // ジャイロ値や加速度を取得
            gyro = j.GetGyro();
            accel = j.GetAccel();

            // ジャイロ値をオブジェクトの回転に適用
            orientation = j.GetVector();
            (orientation.w, orientation.x) = (orientation.x, orientation.w);
            // The w and x components were swapped just before this, so for example (x, y, z, w) =
            // (0.1, 0.2, 0.3, 0.9) becomes (0.9, 0.2, 0.3, 0.1).
            gameObject.transform.rotation = orientation;
        }

    }
}
