/*
 * Chases a target from behind in LateUpdate, after the target has moved for the frame. The
 * position eases toward an offset in the target's local space, and the view turns with lag toward
 * a point ahead of the target, with roll stripped out. The field of view widens above a speed
 * threshold, and a light noise shake is added last.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CamFlight : MonoBehaviour
{
    [Header("Position Follow")]
    public Vector3 positionOffset = new Vector3(0f, 3f, -10f);
    public float positionSmoothness = 4f;

    [Header("Rotation Lag")]
    public float rotationLagSpeed = 3f;

    [Header("Look Ahead")]
    public float lookAheadDistance = 15f;

    [Header("FOV Boost Effect")]
    public float baseFOV = 60f;
    public float boostFOV = 80f;
    public float fovLerpSpeed = 4f;
    public float speedForBoost = 50f;

    [Header("Shake Settings")]
    public float shakeStrength = 0.05f;
    public float shakeSpeed = 1.5f;

    public Transform target;

    private Camera cam;
    private float shakeTime;

    private Vector3 currentVelocity;
    private Quaternion targetRotation;

    void Start()
    {
        cam = GetComponent<Camera>();
        cam.fieldOfView = baseFOV;
    }
    void LateUpdate()
    {
        if (target == null) return;


        // 位置追従
        Vector3 targetPos = target.TransformPoint(positionOffset);
        // SmoothDamp takes a smoothing time, so the default 4 gives about 0.25 s, and
        // currentVelocity carries the easing speed from frame to frame.
        transform.position = Vector3.SmoothDamp(
            transform.position,
            targetPos,
            ref currentVelocity,
            1f / positionSmoothness
        );

        // LookAhead
        Quaternion lookAheadRotation = Quaternion.LookRotation(
            (target.position + target.forward * lookAheadDistance) - transform.position,
            Vector3.up
        );

        // 向きの遅れ処理
        targetRotation = Quaternion.Slerp(
            targetRotation,
            lookAheadRotation,
            rotationLagSpeed * Time.deltaTime
        );

        // ロール成分を除去
        Vector3 euler = targetRotation.eulerAngles;
        targetRotation = Quaternion.Euler(euler.x, euler.y, 0f);

        // 反映
        transform.rotation = targetRotation;

        // If the target has no Rigidbody, the null-conditional gives null, the comparison is false
        // and the base FOV is used.
        float targetFOV = target.GetComponent<Rigidbody>()?.velocity.magnitude > speedForBoost ? boostFOV : baseFOV;
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFOV, fovLerpSpeed * Time.deltaTime);

        // カメラブレ（軽く）
        shakeTime += Time.deltaTime * shakeSpeed;
        // PerlinNoise returns values around 0..1, so subtracting 0.5 centres each axis on zero; at
        // strength 0.05 the offset stays within about ±0.025 units.
        Vector3 shakeOffset = new Vector3(
            Mathf.PerlinNoise(shakeTime, 0f) - 0.5f,
            Mathf.PerlinNoise(0f, shakeTime) - 0.5f,
            0f
        ) * shakeStrength;

        transform.position += transform.rotation * shakeOffset;
    }
}
