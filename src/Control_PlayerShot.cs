/*
 * Fires a bullet prefab from a firing point while joystick button 7 is held, at most once per
 * fireRate seconds. Each bullet is pushed along its forward axis with an impulse and destroyed
 * after 2 s.
 */
using UnityEngine;

public class Control_PlayerShot : MonoBehaviour
{
    // 弾の発射場所
    [SerializeField, Tooltip("弾の発射場所")]
    GameObject firingPoint;
    // 弾
    [SerializeField, Tooltip("弾")]
    GameObject bullet;

    // 弾の速さ
    [SerializeField, Tooltip("弾の速さ")]
    float speed = 30f;

    // 最後に弾を発射した時刻を保存する変数
    private float lastFireTime;
    
    // 弾を発射する間隔（秒）
    [SerializeField, Tooltip("弾を発射する間隔（秒）")] float fireRate = 0.1f;

    [SerializeField, Tooltip("チャージショットの最大チャージ時間")] 
    float maxChargeTime = 3f;
    [SerializeField, Tooltip("通常ショットの発射間隔")]
    float chargeTime;

    private bool isCharging;

    // 毎フレーム呼び出されることでゲームの情報が更新される
    void Update()
    {
        if (Input.GetKey(KeyCode.JoystickButton7) && (Time.time - lastFireTime >= fireRate))
        {
            Vector3 firePos = firingPoint.transform.position;
            GameObject obj = Instantiate(bullet, firePos, gameObject.transform.rotation);
            Vector3 firingVec = obj.transform.forward;

            // The bullet prefab needs a Rigidbody; an impulse of 30 changes its velocity by 30
            // divided by its mass.
            obj.GetComponent<Rigidbody>().AddForce(firingVec * speed, ForceMode.Impulse);
            obj.name = bullet.name;

            // 弾を2秒後に消す
            Destroy(obj, 2f);
            lastFireTime = Time.time;
        }
    }
}
