/*
 * Performs a timed sideways dodge roll on a Q or E key press. Update accepts a press only when no
 * roll is running and the cooldown has passed. StartRoll snapshots the pose and sets the cooldown,
 * and PerformRoll then eases rotation and sideways position away from that snapshot each frame
 * until the roll time is used up.
 */
using UnityEngine;
using CriWare;
using CriWare.Assets;

public class AircraftDodgeRoll : MonoBehaviour
{
    public float rollDuration = 0.5f;   // ロール時間
    public float rollAngle = 360f;       // 回転角度（半回転＝180度）
    public float dodgeDistance = 1f;   // 横方向の移動距離
    public float cooldown = 1.5f;       // 次の回避までの待機時間


    private bool isRolling = false;
    private float rollTimer = 0f;
    private int rollDirection = 0;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private float nextAvailableTime = 0f;

    void Update()
    {
        if (!isRolling && Time.time >= nextAvailableTime)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                StartRoll(-1); // 左ロール
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                StartRoll(1); // 右ロール
            }
        }

        if (isRolling)
        {
            PerformRoll();
        }
    }

    void StartRoll(int direction)
    {
        isRolling = true;
        rollTimer = 0f;
        rollDirection = direction;
        startPosition = transform.position;
        startRotation = transform.rotation;
        // The cooldown counts from the roll's start, so with 0.5 s rolls and a 1.5 s cooldown the
        // next roll opens 1 s after one ends.
        nextAvailableTime = Time.time + cooldown;
    }

    void PerformRoll()
    {
        rollTimer += Time.deltaTime;
        // Example: with rollDuration 0.5 and 0.25 s elapsed, t is 0.5, so a right roll stands at
        // 180 degrees and halfway along its slide.
        float t = rollTimer / rollDuration;

        if (t > 1f)
        {
            isRolling = false;
            t = 1f; // the last frame sets the end pose
        }

        // ロールアングル（回転）
        float angle = Mathf.Lerp(0f, rollAngle * rollDirection, t);
        Quaternion deltaRotation = Quaternion.Euler(0f, 0f, angle);
        transform.rotation = startRotation * deltaRotation;

        // 横に回避（左右にスライド）
        Vector3 offset = transform.right * rollDirection * dodgeDistance;
        transform.position = Vector3.Lerp(startPosition, startPosition + offset, t);
    }
}
