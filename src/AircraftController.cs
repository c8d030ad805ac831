/*
 * Moves the object along its local up axis at a fixed speed each frame, while the vertical input
 * axis pitches it about local X and the horizontal axis rolls it about local Z.
 */
using UnityEngine;

public class AircraftController : MonoBehaviour
{
    [Header("Movement Settings")]
    public float speed = 50f;
    public float pitchSpeed = 100f;
    public float rollSpeed = 100f;

    private void Update()
    {
        // 前進
        transform.position += transform.up * speed * Time.deltaTime;

        // ピッチ（上下）
        float pitch = -Input.GetAxis("Vertical");
        transform.Rotate(Vector3.right, pitch * pitchSpeed * Time.deltaTime);

        // ロール（左右）
        float roll = Input.GetAxis("Horizontal");
        transform.Rotate(Vector3.forward, roll * rollSpeed * Time.deltaTime);
    }
}
