/*
 * Flies a Rigidbody along its local up axis at a fixed speed every physics step while controller
 * gyro input steers it. Update filters the gyro, turns it into rotation unless a barrel roll is
 * running, handles orientation resets and starts a roll coroutine on a D-pad left or right
 * release. The roll holds isRolling and isMoving for its length, while FixedUpdate keeps moving
 * the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CriWare;
using CriWare.Assets;
public class JoyconFlight : MonoBehaviour
{
    public float speed = 80f;

    // X軸（上下）回転の感度
    public float pitchSensitivity = 40f;
    // Z軸（左右ロール）回転の感度（常時ロール用）
    public float rollSensitivity = 40f;

    // 入力のデッドゾーン（小さな入力を無視）
    private float gyroThreshold = 0.05f;

    // スムージング用の係数
    private float smoothing = 4f;
    private Vector3 smoothedGyro = Vector3.zero;

    private Rigidbody rb;
    private Vector3 moveDirection;
    private Quaternion initialRotation;

    // リスト化された Joycon インスタンス
    private List<Joycon> joycons;
    /// <summary>
    /// Stays null when no controller is connected at Start. Update then returns at once, but
    /// FixedUpdate still moves the body.
    /// </summary>
    private Joycon joycon;

    public bool isMoving;
    public bool isRolling;
    public bool isInitialize;

    [SerializeField] private CriAtomCueReference rollCue;
    // ロール音のプレイヤー
    private CriAtomExPlayer rollPlayer;

    // バレルロールのパラメータ
    public float slideDistance = 5.0f;     // 横への移動距離
    public float rollDuration = 1.0f;      // ロールの時間
    public float totalAngle = 360f;        // 回転角度

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        initialRotation = transform.rotation;
        isMoving = true;
        isRolling = false;
        isInitialize = false;

        // JoyconManager からリストを取得
        joycons = JoyconManager.Instance.j;

        // リスト内の Joycon を必要に応じて初期化
        if (joycons.Count > 0)
        {
            joycon = joycons[0]; // 必要に応じて適切なインスタンスを選択してください
        }
        rollPlayer =new CriAtomExPlayer();

    }

    void Update()
    {
        if (joycon == null) return;

        // joyconから角速度を取得してジャイロの閾値を適用
        Vector3 gyro = joycon.GetGyro();
        // Each axis below 0.05 in magnitude counts as zero, so a reading of (0.03, -0.2, 0.01)
        // becomes (0, -0.2, 0). The smoothing step then moves smoothedGyro a deltaTime × 4 share
        // toward it, about 6.7% per frame at 60 fps.
        gyro.x = Mathf.Abs(gyro.x) < gyroThreshold ? 0 : gyro.x;
        gyro.y = Mathf.Abs(gyro.y) < gyroThreshold ? 0 : gyro.y;
        gyro.z = Mathf.Abs(gyro.z) < gyroThreshold ? 0 : gyro.z;

        // ジャイロデータのスムージング処理
        smoothedGyro = Vector3.Lerp(smoothedGyro, gyro, Time.deltaTime * smoothing);

        // X軸（上下）の回転速度を計算
        float pitchRotation = smoothedGyro.x * pitchSensitivity * Time.deltaTime;

        // Z軸（左右常時ロール）の回転速度を計算
        float rollRotation = smoothedGyro.y * rollSensitivity * Time.deltaTime;

        //回転移動しないように制御
        if (isMoving)
        {
            // ZとXの回転を入れ替える
            transform.Rotate(rollRotation, -pitchRotation, 0f, Space.Self);
        }
        

        //位置と角度を0に戻す処理
        if (isInitialize)
        {
            // isInitialize is a one-shot request: the reset runs once and the flag clears itself.
            ResetRotation();
            isInitialize = false;
        }
        if (joycon.GetButtonUp(Joycon.Button.DPAD_DOWN))
        {
            ResetRotation();
        }


        //回転してる時は入力を受け付けない
        if (isRolling == false)
        {

            //ロール（アクロ）を行う処理(通常フライトとリンクを変更する)
            if (joycon.GetButtonUp(Joycon.Button.DPAD_LEFT))
            {
                isMoving = false;

                //バレルロールを実行
                StartCoroutine(DoBarrelRoll(Vector3.up, transform.right));
            }
            else if (joycon.GetButtonUp(Joycon.Button.DPAD_RIGHT))
            {
                isMoving = false;
                // A right press rolls the other way, about local down, and slides along the
                // negative of the current right axis. The slide direction is fixed at this moment.
                StartCoroutine(DoBarrelRoll(Vector3.down, -transform.right));
            }
        }
    }
    void FixedUpdate()
    {

        // At speed 80 and a 0.02 s fixed step, each step moves the body 1.6 units along its
        // current local up axis.
        moveDirection = transform.up;
        // Rigidbodyに物理的な移動速度を適用
        rb.MovePosition(rb.position + moveDirection * speed * Time.fixedDeltaTime);
       
    }

    public void ResetRotation()
    {
        // Keeps the current Y angle and restores the X and Z angles captured in Start, so the body
        // returns to its starting attitude turned to its present heading.
        float currentY = transform.eulerAngles.y; // 現在のY軸回転角度
        Vector3 originalEuler = initialRotation.eulerAngles;

        // 新しいオイラー角を設定（Y軸回転のみ維持）
        Vector3 newEuler = new Vector3(originalEuler.x, currentY, originalEuler.z);
        transform.rotation = Quaternion.Euler(newEuler);
    }

    // バレルロール処理
    private IEnumerator DoBarrelRoll(Vector3 rotationAxis, Vector3 slideDirection)
    {
        isRolling = true;
        // 停止
        rollPlayer.Stop();
        // 音
        rollPlayer.SetCue(rollCue.AcbAsset.Handle, rollCue.CueId);
        // The player is stopped before the cue is set and started, so a roll sound that is still
        // playing is cut off rather than layered.
        rollPlayer.Start();

        float elapsed = 0f;
        Vector3 startPos = transform.position;
        // The slide is added a frame's share at a time, so the forward travel of FixedUpdate is kept.
        Vector3 endPos = startPos + slideDirection.normalized * slideDistance;
        Vector3 slidPos = startPos;

        while (elapsed < rollDuration)
        {
            float t = elapsed / rollDuration;

            // 回転（横に1回転する）
            float angle = (totalAngle / rollDuration) * Time.deltaTime;
            // The turn rate is totalAngle divided by rollDuration, so 360 degrees over 1 s gives 6
            // degrees in a 60 fps frame. Because the loop ends only once elapsed reaches
            // rollDuration, the roll finishes at totalAngle or slightly past it.
            transform.Rotate(rotationAxis, angle, Space.Self);

            // 横移動
            transform.position += Vector3.Lerp(startPos, endPos, t) - slidPos;
            // Only the change since the previous frame is added, so at t = 0.5 with a 5-unit slide
            // the body has shifted 2.5 units sideways on top of its forward travel.
            slidPos = Vector3.Lerp(startPos, endPos, t);

            elapsed += Time.deltaTime;
            yield return null;
        }

        // 終了位置補正
        transform.position += endPos - slidPos;

        // t stays below 1 inside the loop, which is why the rest of the slide is added just above.
        isRolling = false;
        isMoving = true;
    }

}
