/*
 * Places this object above the target at Start. Then, after other updates each frame, it keeps the
 * same offset from the target and eases its yaw toward the negative of the target's z-axis angle.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{

    [SerializeField] GameObject target;
    [SerializeField] Vector3 offset;

    //ターゲットのオブジェクトに追従する初期位置
    [SerializeField] private Vector3 instance = new Vector3(0, 7, 0);
    //回転速度
    public float turnSpeed;
    void Start()
    {
        //初期位置に移動
        transform.position = target.transform.position + instance;

        //開始時に、相対的な位置を記録しておく
        offset = gameObject.transform.position - target.transform.position;
    }

    // 他のオブジェクトの後にカメラの移動処理が実行されるように、戻り値void型のLateUpdate()を使う
    void LateUpdate()
    {
        //移動先の座標と回転を計算
        gameObject.transform.position = target.transform.position + offset;
        Quaternion targetRotation = Quaternion.Euler(0, -target.transform.eulerAngles.z, 0);
        // The blend factor is deltaTime, so at 60 fps each frame closes about 1.7% of the
        // remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 1f);

    }
}
