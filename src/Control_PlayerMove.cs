using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイヤー戦闘機の移動と姿勢制御を担当するクラス。
/// 自動前進、ピッチ・ロール制御に加えて、キー入力による180度転回を実装。
/// </summary>
public class Control_PlayerMove : MonoBehaviour
{

    /// <summary>前進速度（m/s）</summary>
    public float forwardSpeed = 50f;

    /// <summary>アフターバーナー使用時の速度倍率</summary>
    public float afterburnerMultiplier = 2f;

    /// <summary>ピッチ（縦回転）速度（度/秒）</summary>
    public float pitchSpeed = 50f;

    /// <summary>ロール（横回転）速度（度/秒）</summary>
    public float rollSpeed = 50f;
    /// <summary>
    /// Recomputed from forwardSpeed every frame: 50 normally, 100 with afterburner at the defaults.
    /// </summary>
    private float currentSpeed;

    /// <summary>起動時の回転情報を保存（姿勢リセット用）</summary>
    private Quaternion initialRotation;
    /// <summary>
    /// Set from outside to request one attitude reset. Update clears it after a single use.
    /// </summary>
    public bool isInitialize;

    /// <summary>
    /// Set while TurnAround runs. While true the fighter stops moving forward but can still pitch
    /// and roll.
    /// </summary>
    public bool isTurn;


    void Start()
    {
        isInitialize = false;
        // 起動時の姿勢を保存しておく
        initialRotation = transform.rotation;
    }

    /// <summary>
    /// 毎フレームの更新処理。
    /// プレイヤーの前進とキー操作による機体の回転を行う。
    /// </summary>
    void Update()
    {
        

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.JoystickButton1))
        {
            currentSpeed = forwardSpeed * afterburnerMultiplier;
        }
        else
        {
            currentSpeed = forwardSpeed;
        }

        if (isTurn == false)
        {
            // 自動前進処理
            transform.position += transform.forward * currentSpeed * Time.deltaTime;
        }


        // ピッチ操作（W/S）
        float pitchInput = 0f;
        // Input is digital, so any stick deflection gives the full 50°/s, with no partial rate.
        if (Input.GetKey(KeyCode.W) || Input.GetAxis("Vertical") < 0)
        {
            pitchInput = 1f;
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetAxis("Vertical") > 0)
        {
            pitchInput = -1f;
        }

        // ロール操作（A/D）
        float rollInput = 0f;
        if (Input.GetKey(KeyCode.A) || Input.GetAxis("Horizontal") < 0)
        {
            rollInput = 1f;
        }
        else if (Input.GetKey(KeyCode.D) || Input.GetAxis("Horizontal") > 0)
        {
            rollInput = -1f;
        }
        // ローカル空間での回転
        transform.Rotate(pitchInput * pitchSpeed * Time.deltaTime, 0f, rollInput * rollSpeed * Time.deltaTime, Space.Self);

        // 180度転回処理（R）
        if (isTurn == false && (Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.R)))
        {
            // A press while a turn is running is ignored, so one turn runs at a time.
            StartCoroutine(TurnAround());
        }

        if (isInitialize == true)
        {
            // Keeps the current heading (yaw) and restores the pitch and roll saved in Start.
            ResetRotation();
            isInitialize = false;
        }
    }

    /// <summary>
    /// ヨー維持しつつ姿勢のみ初期化
    /// </summary>
    public void ResetRotation()
    {
        // 現在のヨー軸だけ保持
        float currentYaw = transform.eulerAngles.y;

        // 初期状態の姿勢をベースに
        Vector3 euler = initialRotation.eulerAngles;

        // ヨー軸を現在値に置き換える
        Vector3 newEuler = new Vector3(euler.x, currentYaw, euler.z);

        // 姿勢だけをセット
        transform.rotation = Quaternion.Euler(newEuler);

    }

    /// <summary>
    /// 180度転回処理。
    /// 前進を止めて0.5秒待った後、Y軸で180度回転し、前進速度を設定し直す。
    /// </summary>

    public IEnumerator TurnAround()
    {
        // After 0.5 s the fighter turns 180° about world up; multiplying on the left keeps its
        // climb angle and bank. Speed then goes back to what it was before the turn.
        isTurn = true;
        float speed = forwardSpeed;
        forwardSpeed = 0f;

        // スピードが0になったのを確認してから180度回転
        yield return new WaitForSeconds(0.5f);


        // 180度回転（Y軸に対して）
        Quaternion turnQuaternion = Quaternion.Euler(0f, 180f, 0f);

        // 180度回転を現在の回転に掛け合わせる（順番に気をつけて）
        transform.rotation = turnQuaternion * transform.rotation;

        // スピードを元に戻す（しないと前に進まないよ）
        forwardSpeed = speed;
        isTurn = false;
    }

}
