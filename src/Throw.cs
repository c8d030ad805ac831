/*
 * Launches this object once, in Start, level toward the target so that it falls onto it. Its own
 * and the target's positions are read first, and GetAngle_xz then finds the level direction. The
 * launch speed and a single impulse on a newly added Rigidbody follow.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class Throw : MonoBehaviour
{
    Rigidbody rb;
    [SerializeField]
    GameObject target;

    Transform myTransform;
    Transform targetTransform;

    Vector3 force;

    Vector3 _horizon;
    Vector3 _target;

    Vector3 myPos;
    Vector3 targetPos;
    Vector3 MyPos;
    Vector3 TargetPos;

    Vector3 _targetDown;
    Vector3 _targetUp;

    float FirstSpeed;
    float angle;
    float angle_y;

    float Vx;
    float Vz;
    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.AddComponent<Rigidbody>();

        myTransform = transform;
        targetTransform = target.transform;
        MyPos = myTransform.position;
        TargetPos = targetTransform.position;

        GetAngle_xz();

        // Uses level distance d and drop h as d times sqrt(g/2h), the speed that covers d during a
        // fall of h; d 10 and h 5 give about 9.9.
        FirstSpeed = Mathf.Abs((targetPos - myPos).magnitude * Mathf.Sqrt(9.81f / (2 * (MyPos.y - TargetPos.y))));

        Vz = FirstSpeed * Mathf.Sin(Mathf.Deg2Rad * angle);
        Vx = FirstSpeed * Mathf.Cos(Mathf.Deg2Rad * angle);

        // Vector3.Angle is unsigned (0 to 180 from +x), so the sign of the z part is taken from
        // which side the target is on.
        if(TargetPos.z - MyPos.z > 0)
        {
            force = new Vector3(Vx, 0, Vz);
        }
        else
        {
            force = new Vector3(Vx, 0, -Vz);
        }
        

        rb = GetComponent<Rigidbody>();
        // A new Rigidbody has mass 1 by default, so this impulse gives a speed of FirstSpeed.
        rb.AddForce(force, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void GetAngle_xz()
    {
        myPos = new Vector3(MyPos.x, 0, MyPos.z);
        targetPos = new Vector3(TargetPos.x, 0, TargetPos.z);

        var origin = new Vector3(myTransform.position.x + 10, 0, myTransform.position.z);

        _target = targetPos - myPos;
        _horizon = origin - myPos;

        angle = Vector3.Angle(_target, _horizon);
    }

    void GetAngle_y()
    {
        myTransform = transform;
        targetTransform = target.transform;
        MyPos = myTransform.position;
        TargetPos = targetTransform.position;
        targetPos = new Vector3(targetTransform.position.x, myTransform.position.y, targetTransform.position.z);

        _targetDown = targetPos - MyPos;
        _targetUp = TargetPos - MyPos;

        angle_y = Vector3.Angle(_targetUp, _targetDown);
    }
}
