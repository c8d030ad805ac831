/*
 * Moves the object forward along its local up axis at constant speed in FixedUpdate. Update steers
 * it from the first Joycon's gyro after a deadzone and smoothing. D-pad left or right starts a
 * barrel-roll coroutine that spins by totalAngle and slides sideways, with steering paused through
 * isMoving. D-pad down, or setting isInitialize, snaps back to the starting rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CriWare;

public class JoyconFlight_sound : MonoBehaviour
{
    public float speed = 80f;
    public float pitchSensitivity = 40f;
    public float rollSensitivity = 40f;
    public float gyroThreshold = 0.05f;
    public float smoothing = 4f; // More aggressive smoothing

    private Vector3 smoothedGyro = Vector3.zero; // Stores our filtered value

    public float slideDistance = 5f; // How far to slide
    public float rollDuration = 1f; // Time for roll
    public float totalAngle = 360f; // How much to spin

    private Rigidbody rb;

    private Vector3 moveDirection;

    public Quaternion initialRotation;

    private List<Joycon> joycons;

    private Joycon joycon;

    public bool isMoving;
    public bool isRolling;
    public bool isInitialize;

    //cri
    [SerializeField] private CriWare.Assets.CriAtomCueReference rollCue;
    private CriAtomExPlayer rollPlayer;




    void Start()
    {
        rb = GetComponent<Rigidbody>();
        initialRotation = this.transform.rotation;

        isMoving = true;
        isRolling = false;
        isInitialize = false;
        joycons = JoyconManager.Instance.j;
        // With no Joycon, joycon stays null and Update returns at once, but FixedUpdate still
        // moves the body forward.
        if (joycons.Count > 0)
        {
            joycon = joycons[0];
        }

        //cri
        rollPlayer = new CriWare.CriAtomExPlayer();
        Debug.Log("CriAtomExPlayer準備");
    }

    void Update()
    {
        if (joycon == null) return;

        // Get raw gyro values
        Vector3 rawGyro = joycon.GetGyro();

        // Apply basic deadzone - if the value is too small, consider it zero
        rawGyro.x = Mathf.Abs(rawGyro.x) < gyroThreshold ? 0f : rawGyro.x;
        rawGyro.y = Mathf.Abs(rawGyro.y) < gyroThreshold ? 0f : rawGyro.y;
        rawGyro.z = Mathf.Abs(rawGyro.z) < gyroThreshold ? 0f : rawGyro.z;

        // Apply heavy smoothing - this eliminates jitter
        smoothedGyro = Vector3.Lerp(smoothedGyro, rawGyro, Time.deltaTime * smoothing);

        // Calculate rotation based on the smoothed gyro values
        float pitch = smoothedGyro.z * pitchSensitivity * Time.deltaTime;
        // smoothedGyro moves deltaTime * smoothing of the way toward the raw value each frame,
        // about 4/60 = 0.067 at 60 fps. Its z drives pitch and its y drives roll, applied below as
        // local x and y rotations.
        float roll = smoothedGyro.y * rollSensitivity * Time.deltaTime;

        if (isMoving == true)
        {
            transform.Rotate(roll, -pitch, 0, Space.Self);
        }

        if (isInitialize == true)
        {
            this.transform.rotation = initialRotation;
            isInitialize = false;
        }

        if (joycon.GetButtonUp(Joycon.Button.DPAD_DOWN) == true)
        {
            this.transform.rotation = initialRotation;
        }

        // The !isRolling check stops a roll from starting during another one, and gyro steering
        // stays off until the coroutine sets isMoving back.
        if (!isRolling && joycon.GetButtonUp(Joycon.Button.DPAD_LEFT) == true)
        {
            isMoving = false;
            StartCoroutine(DoBarrelRoll(Vector3.up, transform.right)); // slide left

        }

        if (!isRolling && joycon.GetButtonUp(Joycon.Button.DPAD_RIGHT) == true)
        {
            isMoving = false;
            StartCoroutine(DoBarrelRoll(Vector3.down, -transform.right)); // slide right
        }

    }

    void FixedUpdate()
    {
        moveDirection = this.transform.up;
        // This runs every physics step, including during a roll.
        rb.MovePosition(rb.position + moveDirection * speed * Time.fixedDeltaTime);
    }
    /// <summary>
    /// Each frame turns totalAngle / rollDuration * deltaTime, about 6 degrees at 60 fps with the
    /// defaults, so the total is the sum of the frame steps. endPos is fixed from the position and
    /// direction at the start.
    /// </summary>
    IEnumerator DoBarrelRoll(Vector3 rotationAxis, Vector3 slideDirection)
    {
        isRolling = true;
        //cri
        rollPlayer.Stop();
        rollPlayer.SetCue(rollCue.AcbAsset.Handle, rollCue.CueId);
        rollPlayer.Start();

        float elapsed = 0f;
        Vector3 startPos = transform.position;
        Vector3 endPos = startPos + slideDirection.normalized * slideDistance;
        Vector3 slidPos = startPos; // the slide so far; FixedUpdate's forward travel is kept

        while (elapsed < rollDuration)
        {
            // t uses elapsed from before this frame's add, so the last loop step stops short of
            // endPos.
            float t = elapsed / rollDuration;
            float angle = (totalAngle / rollDuration) * Time.deltaTime;

            // Rotate around the chosen axis
            transform.Rotate(rotationAxis, angle, Space.Self);

            // Slide smoothly
            transform.position += Vector3.Lerp(startPos, endPos, t) - slidPos;
            slidPos = Vector3.Lerp(startPos, endPos, t);

            elapsed += Time.deltaTime;
            yield return null;
        }

        // Ensure the whole slide is made
        transform.position += endPos - slidPos;
        isRolling = false;
        isMoving = true;
    }

}
