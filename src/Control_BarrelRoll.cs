/*
 * Rolls the object once about its own forward axis over a set time while moving it on a circle in
 * the plane of its right and forward axes, and halves the game's time scale during the roll.
 * Holding Q or joystick button 4 rolls one way, and E or button 5 rolls the other; a request made
 * during a roll is dropped.
 */
using UnityEngine;

/// <summary>
/// キー入力で旋回（360度回転）する処理を行うクラス。
/// 開始位置を基準に円を描きながら機体を回転させます。
/// </summary>
public class Control_BarrelRoll : MonoBehaviour
{
    /// <summary>
    /// 旋回中の円錐の半径。Inspectorから調整可能。
    /// </summary>
    public float rollRadius = 10.0f;

    /// <summary>
    /// 旋回にかける時間（全回転）。Inspectorから調整可能。
    /// </summary>
    public float rollDuration = 1.5f;

    /// <summary>
    /// 回転の総角度。360度。
    /// </summary>
    public float totalAngle = 360f;

    /// <summary>
    /// 回転方向（1は時計回り、-1は反時計回り）。
    /// </summary>
    private int rollDirection = 1;

    /// <summary>
    /// 旋回中かどうかのフラグ。
    /// </summary>
    private bool isRolling = false;

    /// <summary>
    /// 旋回開始からの経過時間。
    /// </summary>
    private float rollTimer = 0f;

    /// <summary>
    /// 回転開始時の位置情報（ワールド座標）。
    /// </summary>
    private Vector3 startPosition;

    /// <summary>
    /// 回転開始時の回転情報。
    /// </summary>
    private Quaternion startRotation;

    /// <summary>
    /// 毎フレームごとに入力チェックと旋回処理を更新。
    /// キー入力で反転（Q/E）できるよう拡張。
    /// </summary>
    void Update()
    {
        // 左キーが押された場合、左方向（反時計回り）に旋回開始
        if (Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.Q))
        {
            // If both sides are held in the same frame, this call wins, because the second
            // StartRoll finds isRolling already set.
            StartRoll(1); // 回転方向=1
        }

        // 右キーが押された場合、右方向（時計回り）に旋回開始
        if (Input.GetKey(KeyCode.JoystickButton5) || Input.GetKey(KeyCode.E))
        {
            StartRoll(-1); // 回転方向=-1
        }

        // 旋回処理中であれば、位置と回転を更新
        if (isRolling)
        {
            rollTimer += Time.deltaTime;
            // Time.deltaTime is scaled, so with the time scale at 0.5 the default 1.5 s duration
            // takes about 3 real seconds.
            float t = Mathf.Clamp01(rollTimer / rollDuration);
            float angleRad = Mathf.Deg2Rad * (t * totalAngle) * rollDirection;

            // At r = 10, the offset is (0, 0, 0) at the start, (0, 10, -10) at a quarter turn, (0,
            // 0, -20) at half and zero again at the end, so the roll finishes where it began.
            Vector3 offset = new Vector3(
                0f,
                Mathf.Sin(angleRad) * rollRadius,
                Mathf.Cos(angleRad) * rollRadius - rollRadius
            );

            transform.position = startPosition + transform.right * offset.y + transform.forward * offset.z;
            transform.rotation = startRotation * Quaternion.Euler(0f, 0f, rollDirection * t * totalAngle);

            if (t >= 1f)
            {
                isRolling = false;
                Time.timeScale = 1.0f;
            }
        }
    }

    /// <summary>
    /// 旋回を開始するための処理。指定された方向に変化して円錐状に旋回する。
    /// </summary>
    /// <param name="direction">回転方向（1=時計回り、-1=反時計回り）。</param>
    void StartRoll(int direction)
    {
        if (isRolling) return; // すでに旋回中なら無視

        rollDirection = direction;
        rollTimer = 0f;
        startPosition = transform.position;

        startRotation = transform.rotation;
        isRolling = true;

        Time.timeScale = 0.5f;
    }
}
