/*
 * Third-person camera with two modes, flipped by C or joystick button 6: a chase view behind the
 * target, and a view from beyond the target looking back past it toward Boss. Both modes ease
 * position through the same SmoothDamp velocity and turn through the same lagged rotation, so a
 * switch blends instead of jumping. After either mode, roll is removed, the field of view eases
 * toward a boost value above a speed threshold and a small noise shake is added.
 */
using UnityEngine;

public class Camera_Move : MonoBehaviour
{
    [Header("Position Follow")]
    public Vector3 positionOffset = new Vector3(0f, 2f, -8f);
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
    public Transform Boss;

    Vector3 CamDirection;
    Vector3 CamPos;

    float CamDistance;

    int switchCount;

    private Camera cam;
    private float shakeTime;

    private Vector3 currentVelocity;
    private Quaternion targetRotation;

    void Start()
    {
        // Expects a Camera on the same GameObject. CamDistance is the length of the offset, about
        // 8.25 for the default (0, 2, -8).
        cam = GetComponent<Camera>();
        cam.fieldOfView = baseFOV;

        CamDistance = positionOffset.magnitude;


    }

    void LateUpdate()
    {
        if (target == null) return;

        // Each press raises switchCount. Even gives the chase view behind the target, odd the view along
        // the Boss-to-target line.
        if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.JoystickButton6))
        {
            switchCount++;
        }

        if (switchCount % 2 == 0)
        {
             Vector3 targetPos = target.TransformPoint(positionOffset);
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

        }
        else
        {
            // Horizontal placement comes from the world Boss-to-target direction scaled to
            // CamDistance. Height still comes from positionOffset.y.
            CamDirection = target.position - Boss.position;

            // Example: with Boss at the origin and the target at (0, 0, 100), CamPos is (0, 0,
            // 8.25). The camera heads for (0, 2, 108.25), beyond the target on the side away from
            // Boss, and aims at (0, 0, 85), 15 units past the target toward Boss. Boss must be
            // assigned in this mode.
            CamPos = CamDirection.normalized * CamDistance;

            Vector3 targetPos = target.position + new Vector3(CamPos.x, positionOffset.y, CamPos.z);
            transform.position = Vector3.SmoothDamp(
                transform.position,
                targetPos,
                ref currentVelocity,
                1f / positionSmoothness
            );

            Debug.Log(targetPos);

            // LookAhead
            Quaternion lookAheadRotation = Quaternion.LookRotation(
                (target.position + -CamPos.normalized * lookAheadDistance) - transform.position,
                Vector3.up
            );

            // 向きの遅れ処理
            targetRotation = Quaternion.Slerp(
                targetRotation,
                lookAheadRotation,
                rotationLagSpeed * Time.deltaTime
            );
        }
        // ロール成分を除去
        Vector3 euler = targetRotation.eulerAngles;
        targetRotation = Quaternion.Euler(euler.x, euler.y, 0f);

        // 反映
        transform.rotation = targetRotation;
        
        // If the target has no Rigidbody, the null-conditional comparison is false and the base
        // FOV is kept.
        float targetFOV = target.GetComponent<Rigidbody>()?.velocity.magnitude > speedForBoost ? boostFOV : baseFOV;
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFOV, fovLerpSpeed * Time.deltaTime);

        // カメラブレ（軽く）
        shakeTime += Time.deltaTime * shakeSpeed;
        Vector3 shakeOffset = new Vector3(
            Mathf.PerlinNoise(shakeTime, 0f) - 0.5f,
            Mathf.PerlinNoise(0f, shakeTime) - 0.5f,
            0f
        ) * shakeStrength;

        // The shake is rotated into camera space and added after smoothing, so the next frame's
        // SmoothDamp starts from the shaken position.
        transform.position += transform.rotation * shakeOffset;
        
    }
}
