using UnityEngine;
using CriWare;
using CriWare.Assets;

/// <summary>
/// Places this object where the Player's forward ray meets the Plane.
/// </summary>
public class JoyConSphere : MonoBehaviour
{
    public GameObject Player;
    public GameObject Plane;

    void Update()
    {
        // 平面の法線を取得し、正規化
        Vector3 planeNormal = Plane.transform.up.normalized;

        // 平面の任意の点を取得
        Vector3 planePoint = Plane.transform.position;

        // Playerの位置
        Vector3 playerPosition = Player.transform.position;

        // Playerの向きベクトルを取得し、正規化
        Vector3 playerForward = Player.transform.forward.normalized;

        // 平面の方程式：(P - P0) dot N = 0
        // P0: 平面上の任意の点
        // N: 平面の法線

        // Playerからその向きに伸ばした直線のパラメータ方程式
        // Pt = Pp + t * Pd
        // Pp: Playerの位置
        // Pd: Playerの向きベクトル
        // t: パラメータ

        // 交点を計算するために平面の方程式に代入
        // (Pp + t * Pd - P0) dot N = 0

        // t を求める
        if (Vector3.Dot(planeNormal, playerForward) == 0) return;
        float t = (Vector3.Dot(planeNormal, planePoint) - Vector3.Dot(planeNormal, playerPosition)) / Vector3.Dot(planeNormal, playerForward);

        // 交点の計算
        Vector3 intersectionPoint = playerPosition + t * playerForward;

        // If forward is parallel to the plane there is no crossing and the object stays where it
        // was. A negative t puts the point behind the Player.
        transform.position = intersectionPoint;
    }
}
