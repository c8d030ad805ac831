/*
 * Prints the object's velocity each frame as its position change over the frame time, skipping
 * frames with no elapsed time so nothing is divided by zero.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class SpeedCheck : MonoBehaviour
{
    Vector3 _prevPosition;
    private void Start()
    {
        _prevPosition = this.transform.position;
    }

    private void Update()
    {
        if (Mathf.Approximately(Time.deltaTime, 0))
        {
            return;
        }

        Vector3 position = this.transform.position;
        Vector3 velocity = (position - _prevPosition) / Time.deltaTime;
        print($"velocity = {velocity}");
        _prevPosition = position;
    }
}
