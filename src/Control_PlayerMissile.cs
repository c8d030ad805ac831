/*
 * Fires missiles on Space or joystick button 2, limited by a cooldown. Each missile spawns facing
 * its launch point's forward axis and gets a gravity-free Rigidbody with a starting velocity. A
 * nested accelerator adds speed in physics steps up to a cap, and the missile is destroyed after
 * its lifetime. A coroutine switches to a missile camera, and a launch counter lets only the
 * newest switch restore the main camera.
 */
using UnityEngine;

/// <summary>
/// プレイヤーが発射するミサイルを制御するクラス
/// 発射地点から初速で前方に飛び出し、徐々に加速して前進する。
/// 発射中はミサイル視点カメラを一定時間起動し、その後元に戻す。
/// </summary>
public class Control_PlayerMissile : MonoBehaviour
{
    [Header("ミサイル設定")]
    public GameObject missilePrefab;         // 発射するミサイルプレハブ
    public Transform missileSpawnPoint;      // 発射位置（空オブジェクトで指定）
    public float initialMissileSpeed = 60f;   // 初速
    public float maxMissileSpeed = 200f;      // 加速の上限
    public float missileAcceleration = 50f;  // 1秒あたりの加速度
    public float missileLifetime = 5f;       // ミサイルの寿命（地面に当たらなくても消える）
    public float fireCooldown = 0.5f;        // 発射の間隔（狙って撃ちたいので短め）
    [Header("カメラ切り替え設定")]
    public Camera mainCamera;                // 通常視点カメラ
    public Camera missileCamera;             // ミサイル視点カメラ
    public float cameraFollowDuration = 2f;  // ミサイルに切り替わるカメラの時間

    private float lastFireTime = -Mathf.Infinity; // 前回の発射時刻（初期値はマイナス無限大）
    private int cameraLaunch; // the latest missile camera switch; only it switches back

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.Space))
        {
            if (Time.time - lastFireTime >= fireCooldown)
            {
                FireMissile();
                // The time is recorded even when FireMissile returns early for a missing prefab or
                // spawn point, so the cooldown still applies.
                lastFireTime = Time.time; // 発射時刻を記録
            }
        }
    }

    // ミサイルの発射処理
    private void FireMissile()
    {
        if (missilePrefab == null || missileSpawnPoint == null) return;

        Vector3 launchDirection = missileSpawnPoint.forward.normalized;
        // The model's forward axis is pointed along the launch direction, the way it flies.
        Quaternion launchRotation = Quaternion.LookRotation(launchDirection);

        // ミサイルを生成
        GameObject missile = Instantiate(missilePrefab, missileSpawnPoint.position, launchRotation);

        // Rigidbodyがなければ追加してセットアップ
        Rigidbody rb = missile.GetComponent<Rigidbody>();
        if (rb == null)
        {
            rb = missile.AddComponent<Rigidbody>();
        }

        rb.useGravity = false;
        rb.velocity = launchDirection * initialMissileSpeed;

        // 加速挙動スクリプトを動的に付与
        MissileAccelerator accelerator = missile.AddComponent<MissileAccelerator>();
        // Init must come after the Rigidbody setup, because it caches the Rigidbody present on the
        // missile at this point.
        accelerator.Init(maxMissileSpeed, missileAcceleration, launchDirection);

        // ミサイル破棄処理
        Destroy(missile, missileLifetime);

        // カメラ切り替え
        if (missileCamera != null && mainCamera != null)
        {
            StartCoroutine(SwitchToMissileCamera());
        }
    }

    // コルーチンでカメラの切り替えと復帰
    private System.Collections.IEnumerator SwitchToMissileCamera()
    {
        int launch = ++cameraLaunch;
        mainCamera.enabled = false;
        missileCamera.enabled = true;

        yield return new WaitForSeconds(cameraFollowDuration);
        // Example: with launches at 0 s and 0.5 s and a 2 s duration, the first coroutine wakes at
        // 2 s, finds counter 2 instead of 1 and leaves the missile camera on; the second restores
        // the main camera at 2.5 s.
        if (launch != cameraLaunch) yield break;

        missileCamera.enabled = false;
        mainCamera.enabled = true;
    }

    /// <summary>
    /// ミサイルに付けて徐々に加速させるサブクラス
    /// </summary>
    private class MissileAccelerator : MonoBehaviour
    {
        private float maxSpeed;
        private float acceleration;
        private Rigidbody rb;
        private Vector3 direction;

        public void Init(float max, float accel, Vector3 launchDirection)
        {
            maxSpeed = max;
            acceleration = accel;
            direction = launchDirection.normalized;
            rb = GetComponent<Rigidbody>();
        }

        private void FixedUpdate()
        {
            if (rb == null) return;

            // At a 0.02 s physics step, the defaults add 1 unit/s per step, so speed climbs from
            // 60 to the 200 cap in about 2.8 s.
            Vector3 newVelocity = rb.velocity + direction * acceleration * Time.fixedDeltaTime;

            // Past the cap, the velocity is set to exactly the launch direction at full speed,
            // which drops any sideways component.
            if (newVelocity.magnitude > maxSpeed)
            {
                newVelocity = direction * maxSpeed;
            }

            rb.velocity = newVelocity;
        }
    }
}
