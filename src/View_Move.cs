/*
 * Mouse look split across two objects. Horizontal mouse movement yaws the Player about world up by
 * mx × X_Sensi. Vertical movement accumulates into y_rotation, clamped to ±Viewing_angle, and sets
 * the Eye's local pitch to -y_rotation × Y_Sensi.
 */
using UnityEngine;


public class View_Move : MonoBehaviour
{
    [SerializeField] GameObject Eye = default;
    [SerializeField] GameObject Player = default;
    public float mx, my;
    public float y_rotation;
    public float cam_rotation;
    [SerializeField] public float X_Sensi;
    [SerializeField] public float Y_Sensi;
    [SerializeField] public float Viewing_angle;

    // Update is called once per frame
    void Update()
    {

        mx = Input.GetAxis("Mouse X");

        if (Mathf.Abs(mx) > 0.001f)
        {
            Player.transform.RotateAround(Player.transform.position, Vector3.up, mx * X_Sensi);
        }


        

        //奥行方向
        my = Input.GetAxis("Mouse Y"); //-1~1 
        // The clamp applies to the raw sum before Y_Sensi scales it; Viewing_angle 30 with Y_Sensi
        // 2 allows up to 60° of pitch.
        y_rotation += my;//widthの値を足し合わせて使う
        if (y_rotation < -Viewing_angle)
        {
            y_rotation = -Viewing_angle;
        }
        if (y_rotation > Viewing_angle)
        {
            y_rotation = Viewing_angle;
        }

        // The pitch is rewritten only on frames with mouse movement; the clamped sum is still
        // updated every frame.
        if (Mathf.Abs(my) > 0.001f)
        {
            Eye.transform.localRotation = Quaternion.Euler(-y_rotation * Y_Sensi, 0, 0);
        }
    }
}
