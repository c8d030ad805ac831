using UnityEngine;

/// <summary>
/// Homing bullet that Homing_Enemy adds to its shots: while the target exists it turns to the
/// target and sets the Rigidbody's velocity toward it at 30 per second, the speed of the game's
/// other bullets.
/// </summary>
public class Bullet : MonoBehaviour
{
    public Transform Target;

    void Update()
    {
        if (Target == null) return;

        transform.LookAt(Target.position);
        GetComponent<Rigidbody>().velocity = transform.forward * 30f;
    }
}
