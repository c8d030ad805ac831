using UnityEngine;

/// <summary>
/// Logs the squared distance to Boss every frame, matching the sqrMagnitude values in Boss_Attack.
/// A gap of 10 units logs 100.
/// </summary>
public class Distance_Check : MonoBehaviour
{
    private GameObject Player;
    private GameObject Boss;
    private Transform PlayerTransform;
    private Transform BossTransform;

    private float distance;

    // Start is called before the first frame update
    void Start()
    {
        Player = gameObject;
        Boss = GameObject.Find("Boss");
        PlayerTransform = Player.transform;
        BossTransform = Boss.transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = PlayerTransform.position;
        Vector3 BossPos = BossTransform.position;

        distance = (playerPos - BossPos).sqrMagnitude;

        Debug.Log(distance);
    }
}
