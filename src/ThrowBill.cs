using UnityEngine;

/// <summary>
/// Keeps a reference to its own object, and the spin values are set in the Inspector.
/// </summary>
public class ThrowBill : MonoBehaviour
{
    GameObject Bill;
    Transform billTransform;
    public float rotaX;
    public float rotaY;
    public float rotaZ;

    Vector3 billAngle;
    // Start is called before the first frame update
    void Start()
    {
        Bill = this.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
