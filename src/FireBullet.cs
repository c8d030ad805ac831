/*
 * Fires bullets from a firing point along this object's facing. Holding the left mouse button
 * spawns one every fireRate seconds. Holding and then releasing the right button fires one shot
 * whose speed and size grow with how long it was held. Both paths instantiate the same prefab,
 * push it with an impulse, restore its name and destroy it after two seconds.
 */
using UnityEngine;
using CriWare;
using CriWare.Assets;

public class FireBullet : MonoBehaviour
{
    [SerializeField, Tooltip("弾の発射場所")]
    private GameObject firingPoint;

    [SerializeField, Tooltip("弾")]
    private GameObject bullet;

    [SerializeField, Tooltip("弾の速さ")]
    private float speed = 30f;

    [SerializeField, Tooltip("弾を発射する間隔（秒）")]
     private float fireRate = 0.1f;

    /// <summary>
    /// Compared against Time.time, so with fireRate 0.1 a held button fires at most about ten shots
    /// a second and never more than one per frame.
    /// </summary>
    private float lastFireTime; // 最後に弾を発射した時間

    [SerializeField, Tooltip("通常ショットの発射間隔")]
    private float chargeTime;

    private bool isCharging;
    [SerializeField, Tooltip("チャージショットの最大チャージ時間")]
    private float maxChargeTime = 3f; // 最大チャージ時間

    // Update is called once per frame
    void Update()
    {
        // 左クリックを実行したとき
        if (Input.GetMouseButton(0) && Time.time - lastFireTime >= fireRate)
        {
            //弾の初期位置を決める
            Vector3 position = firingPoint.transform.position;

            //弾を生成し、ゲームオブジェクトの初期位置と角度を与える
            GameObject makeObj = Instantiate(bullet, position, gameObject.transform.rotation);

            //弾の向きを取得
            Vector3 direction = makeObj.transform.forward;
            //弾を飛ばす
            makeObj.GetComponent<Rigidbody>().AddForce(direction * speed, ForceMode.Impulse);
            //生成したプレハブの名前から 関数に入って いる 文字列を消去する.
            makeObj.name = bullet.name;
            // 2秒後に弾を削除
            Object.Destroy(makeObj, 2f);

            // 発射時間を更新
            lastFireTime = Time.time;
        }

        // 右クリックが押されたとき
        if (Input.GetMouseButtonDown(1))
        {
            isCharging = true;
            chargeTime = 0f; // チャージ時間をリセット
        }

        // 右クリックが押されている間チャージ
        if (isCharging == true)
        {
            // The cap is checked before adding, so chargeTime can pass maxChargeTime by up to one
            // frame's deltaTime.
            if (chargeTime < maxChargeTime)
            {
                chargeTime += Time.deltaTime; // タイマー進行
            }

            // 右クリックを離したときに発射
            if (Input.GetMouseButtonUp(1))
            {
                FireChargeShot(); // 発射処理
                isCharging = false; // チャージ終了
            }
        }

    }
    void FireChargeShot()
    {
        Vector3 position = firingPoint.transform.position;
        //弾を生成
        GameObject makeObj = Instantiate(bullet, position, gameObject.transform.rotation);

        //射出角度の取得関数
        Vector3 direction = makeObj.transform.forward;

        //チャージ量に応じた弾の速さ
        float chargedSpeed = speed + (chargeTime / maxChargeTime) * (speed * 2);

        // チャージ量に応じて弾の大きさを増やす
        float scale = 1 + (chargeTime / maxChargeTime) * 3;
        // Example: 1.5 s of a 3 s charge gives a speed of 30 + 0.5 × 60 = 60 and a scale of 1 +
        // 0.5 × 3 = 2.5. A full charge gives 90 and 4.
        makeObj.transform.localScale = new Vector3(scale, scale, scale);

        // With ForceMode.Impulse the velocity gained is this value divided by the Rigidbody's
        // mass, so the prefab must carry a Rigidbody.
        makeObj.GetComponent<Rigidbody>().AddForce(direction * chargedSpeed, ForceMode.Impulse);

        //生成したプレハブの名前から 関数に入って いる 文字列を消去する.
        makeObj.name = bullet.name;


        Object.Destroy(makeObj, 2f); // 2秒後に弾を削除
    }
}
