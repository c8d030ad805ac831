/*
 * Fires bullets from firingPoint in two ways. Holding the Joycon's SHOULDER_2 button spawns a
 * bullet at most once per fireRate seconds and restarts the shot cue. Pressing and releasing the
 * right mouse button fires one charged bullet whose speed and size grow with hold time. Both paths
 * copy bullet with this object's rotation and destroy the copy after 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CriWare;

public class FireBullet_ex_sound : MonoBehaviour
{
    [SerializeField, Tooltip ("弾の発射場所")]
    private GameObject firingPoint;
    [SerializeField, Tooltip("弾")]
    private GameObject bullet;
    [SerializeField, Tooltip("弾の速さ")]
    private float speed = 30.0f;
    [SerializeField, Tooltip("弾を発射する間隔（秒）")]
    private float fireRate = 0.1f;
    private float lastFireTime;

    [SerializeField, Tooltip("通常ショットの発射間隔")]
    private float chargeTime;
    [SerializeField, Tooltip("チャージショットの最大チャージ時間")]
    private float maxChargeTime = 3.0f;
    private bool isCharging;

    private List<Joycon> joycons;
    public int jc_ind;

    //cri
    [SerializeField] private CriWare.Assets.CriAtomCueReference shootCue;

    private CriAtomExPlayer shotPlayer;



    private void Start()
    {
        // Update indexes this list with jc_ind every frame, so jc_ind must be a valid index into
        // JoyconManager's list.
        joycons = JoyconManager.Instance.j;
        //cri
        shotPlayer = new CriWare.CriAtomExPlayer();
    }

    // Update is called once per frame
    void Update()
    {
        if (joycons[jc_ind].GetButton(Joycon.Button.SHOULDER_2))
        {
            // lastFireTime starts at 0, so the first shot fires at once; with fireRate 0.1,
            // holding the button gives at most 10 shots a second.
            if (Time.time - lastFireTime >= fireRate)
            {
                var position = firingPoint.transform.position;
                var newBullet = Instantiate(bullet, position, gameObject.transform.rotation);
                // Rapid shots push along the bullet's local up axis, while charged shots use its
                // forward axis.
                var shotDirection = newBullet.transform.up;

                newBullet.GetComponent<Rigidbody>().AddForce(shotDirection * speed, ForceMode.Impulse);
                newBullet.name = bullet.name;
                Destroy(newBullet, 2.0f);
                lastFireTime = Time.time;

                //cri
                shotPlayer.Stop();
                shotPlayer.SetCue(shootCue.AcbAsset.Handle, shootCue.CueId);
                shotPlayer.Start();
            }
        }

        if (Input.GetMouseButtonDown(1))
        {
            isCharging = true;
            chargeTime = 0;
        }

        if (isCharging)
        {
            // The check comes before the add, so chargeTime can pass maxChargeTime by one frame:
            // 2.99 plus 0.02 gives 3.01.
            if (chargeTime < maxChargeTime)
            {
                chargeTime += Time.deltaTime;
            }

            if (Input.GetMouseButtonUp(1))
            {
                FireChargeShot();
                isCharging = false;
            }
        }
    }

    /// <summary>
    /// Uses chargeTime as Update left it: at 1.5 s of a 3 s maximum, speed = 30 + 0.5 * 60 = 60 and
    /// scale = 1 + 0.5 * 3 = 2.5.
    /// </summary>
    void FireChargeShot()
    {
        //Position = ゲームオブジェクトの発射位置
        //gameObject.transform.rotation = 発射角度
        var position = firingPoint.transform.position;
        var newBullet = Instantiate(bullet, position, gameObject.transform.rotation);

        //newBullet.transform.forward = 弾の前方向
        var forwardDirection = newBullet.transform.forward;
        //AddForceメソッドの第２引数（ForceMode列挙型の値）
        //Force → 連続的な力として加える
        //Impulse → 瞬間的な力として加える

        //inspectorで設定したスピードと、チャージ時間で変動するスピードとを足したものが、発射スピードの力
        var chargedSpeed = speed + chargeTime / maxChargeTime * (speed * 2);
        //弾は最低 1.0f 最高4.0f の大きさ 大きさ4.0fで、弾の当たり判定が４倍
        var bulletSize = 1.0f + chargeTime / maxChargeTime * 3;
        newBullet.transform.localScale = new Vector3(bulletSize, bulletSize, bulletSize);

        newBullet.GetComponent<Rigidbody>().AddForce(forwardDirection * chargedSpeed, ForceMode.Impulse);
        newBullet.name = bullet.name;
        Destroy(newBullet, 2.0f);
    }

}
