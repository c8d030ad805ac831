using UnityEngine;

/// <summary>
/// Moves and turns by fixed steps per frame, 2 degrees and 2 units, so the speed depends on frame
/// rate.
/// </summary>
public class TestPlayerMove : MonoBehaviour
{
    Transform myTransform;
    Vector3 myAngles;

    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        myTransform = this.transform;
        myAngles = new Vector3(0, 180, 0);
        rb = this.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //ì]âÒ
        if (Input.GetKey(KeyCode.LeftArrow)) { myAngles.y -= 2; }
        if (Input.GetKey(KeyCode.RightArrow)) { myAngles.y += 2; }
        

        // Past plus or minus 180 degrees the yaw wraps by 360; 182 becomes -178, the same heading.
        if(myAngles.y < -180 || myAngles.y > 180) { myAngles.y -= myAngles.y > 0 ? 360 : -360; }
        
        this.transform.rotation = Quaternion.Euler(myAngles);

        //ÉvÉåÉCÉÑÅ[à⁄ìÆ
        if (Input.GetKey(KeyCode.W)) { myTransform.position += this.transform.forward * 2; }
        if (Input.GetKey(KeyCode.S)) { myTransform.position += -this.transform.forward * 2; }
        if (Input.GetKey(KeyCode.D)) { myTransform.position += this.transform.right * 2; }
        if (Input.GetKey(KeyCode.A)) { myTransform.position += -this.transform.right * 2; }
        if (Input.GetKey(KeyCode.UpArrow)) { myTransform.position += this.transform.up * 2; }
        if (Input.GetKey(KeyCode.DownArrow)) { myTransform.position += -this.transform.up * 2; }

        if (Input.GetKey(KeyCode.Space))
        {
            // Force mode only acts for this frame, so the lift builds only while Space is held.
            rb.AddForce(new Vector3(0, 1000, 0), ForceMode.Force);
        }
    }
}
