/*
 * Sends this object in a straight line at the target, spins it as it flies, and destroys it when
 * it touches a Player-tagged collider. Start adds a gravity-free Rigidbody and gives it one push
 * in proportion to its offset from the target. Update spins it by rotaX, rotaY and rotaZ degrees
 * each frame and recomputes two aiming angles.
 */
using UnityEngine;
using UnityEngine.Events;

public class Throw2 : MonoBehaviour
{
    [SerializeField] [Header("ここにプレイヤーのオブジェクトを入れる")] GameObject target;
    Transform targetTransform;

    Transform myTransform;

    Vector3 targetPos;
    Vector3 myPos;

    Vector3 destination;

    Rigidbody rb;

    float targetX;
    float targetY;
    float targetZ;

    float angle_horizon;
    float angle_vertical;

    GameObject Bill;
    Transform billTransform;
    public float rotaX;
    public float rotaY;
    public float rotaZ;
    Vector3 billAngle;

    void Start()
    {
        this.gameObject.AddComponent<Rigidbody>();
        rb = GetComponent<Rigidbody>();
        // The push below uses Acceleration mode, which ignores mass, so this mass only matters in
        // collisions.
        rb.mass = 5000;
        rb.useGravity = false;

        myTransform = transform;
        targetTransform = target.transform;

        targetPos = targetTransform.position;
        // Both positions are in world space, so the aim holds under any parent.
        myPos = myTransform.position;

        targetX = targetPos.x - myPos.x;
        targetY = targetPos.y - myPos.y;
        targetZ = targetPos.z - myPos.z;

        destination = new Vector3(targetX, targetY, targetZ);

        Bill = this.gameObject;

        // One Acceleration call adds offset times 15 times the fixed step to the velocity. With a
        // 0.02 s step that is 0.3 times the offset, so any distance is crossed in about 3.3 s.
        rb.AddForce(destination * 15, ForceMode.Acceleration);
        
    }

    void Update()
    {
        billTransform = Bill.transform;
        billTransform.Rotate(rotaX, rotaY, rotaZ, Space.Self);

        // myPos and targetPos hold the values captured in Start, so both angles stay the same
        // throughout the flight.
        GetAngle_horizon(myPos, targetPos);
        GetAngle_vertical(myPos, targetPos);

        

    }

    //20231129
    //プレイヤーと攻撃の角度を求める(横)
    //20231209 ベクトルの向き変更
    void GetAngle_horizon(Vector3 myPos, Vector3 targetPos)
    {
        Vector3 my = new Vector3(myPos.x, 0, myPos.z);
        Vector3 target = new Vector3(targetPos.x, 0, targetPos.z);
        Vector3 horizon = new Vector3(myPos.x + 10, 0, myPos.z);//今いる座標を原点にして水平なベクトルを生成

        Vector3 targetDirection = target - my;//自身の座標からプレイヤーの座標を引くことでベクトルを生成
        Vector3 horizonDir = horizon - my;//自身から水平方向に向いているベクトルを生成

        angle_horizon = Vector3.Angle(targetDirection, horizonDir);//二つのベクトルの角度を求める
    }

    //20231130
    //プレイヤーと攻撃の角度を求める(縦)
    //20231209 コメント修正
    void GetAngle_vertical(Vector3 myPos, Vector3 targetPos)
    {
        Vector3 targetHorizon = new Vector3(targetPos.x, myPos.y, targetPos.z);//プレイヤーの高さを自身と合わせたベクトルを生成

        Vector3 targetDirection = targetPos - myPos;//自身の座標からプレイヤーの座標を引くことでベクトルを生成（ｙ方向の考慮あり）
        Vector3 horizon = targetHorizon - myPos;//自身から垂直方向に向いているベクトルを生成

        angle_vertical = Vector3.Angle(targetDirection, horizon);//二つのベクトルの角度を求める
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Destroy(this.gameObject);
        }
    }
}
