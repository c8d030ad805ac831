using UnityEngine;

public class View_Cam : MonoBehaviour
{
    public GameObject player;
    // Update is called once per frame
    void Update()
    {
       float mouseY = Input.GetAxis("Mouse Y");
       if (Mathf.Abs(mouseY) > 0.001f)
       {
           // Pitches around the camera's own right axis through the player by the raw mouse delta,
           // with no limit.
           transform.RotateAround(player.transform.position, transform.right, -1 * mouseY);
       }  
    }
}
