/*
 * Each frame copies the stick, gyro and acceleration readings of controller jc_ind (the second one
 * by default) into public fields. It applies that controller's orientation to this object with the
 * w and x components swapped. The list is indexed without a count check, so at least jc_ind + 1
 * controllers must be connected.
 */
using System.Collections.Generic;
using UnityEngine;
using CriWare;
using CriWare.Assets;

public class JoyconTest1 : MonoBehaviour
{
    public int jc_ind = 1;
    //リスト化された Joyconインスタンス
    private List<Joycon> joycons;

    public float[] stick;
    public Vector3 gyro;
    public Vector3 accel;
    public Quaternion orientation;

    void Start()
    {
        gyro = Vector3.zero;
        accel = Vector3.zero;

        // JoyconManager からリストを取得
        joycons = JoyconManager.Instance.j;
    }

    // Update is called once per frame
    void Update()
    {
        // Joyconリストから指定インスタンスを取得
        Joycon j = joycons[jc_ind];
        stick = j.GetStick();
        gyro = j.GetGyro();
        accel = j.GetAccel();

        // Joyconのクオータニオンから向きを設定
        orientation = j.GetVector();

        // W軸とX軸を入れ替える
        (orientation.w, orientation.x) = (orientation.x, orientation.w);

        // ゲームオブジェクトに回転クオータニオンを適用
        gameObject.transform.rotation = orientation;
    }
}
