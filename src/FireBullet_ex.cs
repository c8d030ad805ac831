/*
 * Shoots bullets in two ways. Holding SHOULDER_2 on the Joycon at index jc_ind fires at the fire
 * rate along the bullet's up axis and plays a CRI sound cue. Holding and releasing the right mouse
 * button fires one charged bullet along its forward axis, larger and faster the longer the button
 * was held.
 */
using System.Collections.Generic;
using UnityEngine;
using CriWare;
using CriWare.Assets;

public class FireBullet_ex : MonoBehaviour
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

    private List<Joycon> joycons;
    public int jc_ind;

    [SerializeField] CriAtomCueReference shootCue;
    CriAtomExPlayer shotPlayer;

    void Start()
    {
        // JoyconManager.Instance must exist by Start, and jc_ind must be a valid index into its
        // list.
        joycons = JoyconManager.Instance.j;
        shotPlayer = new CriAtomExPlayer();

    }

    // 毎フレーム呼び出されることでゲームの情報が更新される
    void Update()
    {
        if (joycons[jc_ind].GetButton(Joycon.Button.SHOULDER_2) && (Time.time - lastFireTime >= fireRate))
        {

            Vector3 firePos = firingPoint.transform.position;
            GameObject obj = Instantiate(bullet, firePos, gameObject.transform.rotation);
            Vector3 firingVec = obj.transform.up;

            obj.GetComponent<Rigidbody>().AddForce(firingVec * speed, ForceMode.Impulse);
            obj.name = bullet.name;

            // 弾を2秒後に消す
            Destroy(obj, 2f);
            lastFireTime = Time.time;

            
            // Stopping first cuts off the previous shot's sound before the cue starts again.
            shotPlayer.Stop();
            shotPlayer.SetCue(shootCue.AcbAsset.Handle, shootCue.CueId);
            shotPlayer.Start();
           

        }

        if (Input.GetMouseButtonDown(1)) // 右クリック押した
        {
            isCharging = true;
            chargeTime = 0f;
        }

        if (isCharging)
        {
            // The check comes before the addition, so the charge can end up one frame's time past
            // maxChargeTime.
            if (chargeTime < maxChargeTime)
            {
                chargeTime += Time.deltaTime; // 秒数加算
            }

            if (Input.GetMouseButtonUp(1)) // 右クリック離した
            {
                FireChargeShot();
                isCharging = false;
            }
            
        }
    }
    void FireChargeShot()
    {
            Vector3 firePos = firingPoint.transform.position;
            GameObject obj = Instantiate(bullet, firePos, gameObject.transform.rotation);
            Vector3 firingVec = obj.transform.forward;

            // Example: 1.5 s of a 3 s charge gives force 30 + 0.5 × 60 = 60 and scale 2.5; a zero
            // charge gives the plain 30 and scale 1.
            float force = speed + (chargeTime / maxChargeTime) * (speed * 2);
            float scale = 1f + (chargeTime / maxChargeTime) * 3f;
            obj.transform.localScale = new Vector3(scale, scale, scale);

            obj.GetComponent<Rigidbody>().AddForce(firingVec * force, ForceMode.Impulse);
            obj.name = bullet.name;

            // 弾を2秒後に消す
            Destroy(obj, 2f);
    }
    
}
