using UnityEngine;

/// <summary>
/// Homing bullet that Homing_Enemy adds to its shots: while the target exists it turns to the
/// target and moves toward it at 30 per second, the speed of the game's other bullets.
/// </summary>
public class Bullet : MonoBehaviour
{
    public Transform Target;

    void Update()
    {
        if (Target == null) return;

        transform.LookAt(Target.position);
        transform.position += transform.forward * 30f * Time.deltaTime;
    }
}
