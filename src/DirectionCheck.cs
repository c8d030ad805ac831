using UnityEngine;

/// <summary>
/// Turns this object about the Y axis at 5 degrees per second and keeps obj at SetPos units along
/// its forward.
/// </summary>
public class DirectionCheck : MonoBehaviour
{
    [SerializeField] GameObject obj;

    GameObject Player;

    public int SetPos;

    float y;

    Vector3 direction;
    Vector3 muki;

    // Start is called before the first frame update
    void Start()
    {
        Player = this.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        direction = Vector3.Normalize(Player.transform.position - obj.transform.position);

        Vector3 destination = transform.position + Player.transform.forward * SetPos;
        obj.transform.position = destination;

        y += (Time.deltaTime * 5);
        Player.transform.rotation = Quaternion.Euler(0, y, 0);
    }
}
