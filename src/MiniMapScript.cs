/*
 * Keeps a top-down minimap centred on the player. Each frame the minimap camera sits at CamHeight
 * above the player and the pin turns with the player's yaw. The boss's direction and distance are
 * measured on the flat XZ plane. The boss marker sits on a 50-unit circle in that direction and
 * shows only while the boss is farther than 0.6 × CamHeight.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapScript : MonoBehaviour
{
    [Header("ここにプレイヤーを入れる")]
    [SerializeField]
    GameObject Player = default;
    [Header("ここにミニマップのカメラを入れる")]
    [SerializeField]
    GameObject Camera = default;
    [Header("ここにボスを入れる")]
    [SerializeField]
    GameObject Boss = default;
    [Header("ここにミニマップ上のピンを入れる")]
    [SerializeField]
    Image Pin = default;
    [Header("ここにボスのイメージ画像を入れる")]
    [SerializeField]
    Image BossIMG = default;
    [Header("")]
    [Header("カメラの高さ(ミニマップの表示範囲)")]
    public float CamHeight = 1000;
    [Header("ピンの大きさ（位置）")]
    public float PinHeight = default;

    //座標などの取得
    Transform PlayerTransform;
    Vector3 camPos;
    Vector3 playerPos;
    Vector3 AnglePPos;//ボスと角度計算をするときのプレイヤーの座標（高さを0にしてる）
    Vector3 AngleBPos;//ボスと角度計算をするときのボスの座標（高さを0にしてる）
    Vector3 pinangle;
    float angle;
    double distance;
    [Header("")]
    [Header("メモとして活用して")]
    [SerializeField, TextArea(5, 10)]
    public string memo = default;
    void Start()
    {
        PlayerTransform = Player.transform;
        //最初ボスImageは非表示
        BossIMG.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        //プレイヤーの座標情報を取得
        playerPos = PlayerTransform.position;
        //角度を計算するためのプレイヤーとボスの座標情報を取得(高さは0)
        AnglePPos = new Vector3((Player.transform.position.x), 0, (Player.transform.position.z));
        AngleBPos = new Vector3((Boss.transform.position.x), 0, (Boss.transform.position.z));
        //外にあるCameraの位置にミニマップ用カメラの位置を使用するようにする
        camPos = new Vector3(playerPos.x, CamHeight, playerPos.z);
        Camera.transform.position = camPos;
        //ピンの向きを対応させる
        pinangle = Player.GetComponent<Transform>().rotation.eulerAngles;
        // Pin Z rotation is 180 minus yaw, so yaw 0 gives 180 and yaw 90 gives 90.
        Pin.transform.rotation = Quaternion.Euler(0, 0, (-pinangle.y + 180));
        //ボスとプレイヤーの距離と方角を計算するメソッドを呼び出し
        GetAngle(AnglePPos, AngleBPos);
        //ボスとプレイヤーの距離を計算
        distance = (AnglePPos - AngleBPos).magnitude;

        //ある程度ボスから離れると表示
        if (distance > CamHeight * 0.6)
        {
            // With the default CamHeight of 1000, the marker appears beyond 600 units of flat
            // distance.
            BossIMG.enabled = true;
        }
        else
        {
            BossIMG.enabled = false;
        }

        //ボスの方向に画像を移動させる
        BossIMG.transform.localPosition = new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle) * 50, Mathf.Cos(Mathf.Deg2Rad * angle) * 50, 0);
    }

    //地図上のボスを移動させるメソッド
    void GetAngle(Vector3 AnglePPos, Vector3 AngleBPos)
    {
        //二点間の角度を計算
        Vector3 PB = new Vector3(Player.transform.position.x, 0, Player.transform.position.z - 10);    //ボスにプレイヤーの真正面の位置
        Vector3 AB = AngleBPos - AnglePPos;     //プレイヤーからボスの方向
        Vector3 PA = PB - AnglePPos;     //プレイヤーから正面の方向
        // The two checks cover every case, so angle is always set; a boss at larger X gets a
        // negative angle. For example, a boss due +X gives -90, and the marker goes to x =
        // sin(-90°)·50 = -50, y = 0.
        if (Player.transform.position.x - Boss.transform.position.x < 0f)
        {
            angle = -Vector3.Angle(AB, PA);
        }
        if (Player.transform.position.x - Boss.transform.position.x >= 0f)
        {
            angle = Vector3.Angle(AB, PA);
        }
    }
}
