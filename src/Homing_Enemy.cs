/*
 * Locks onto enemies with a ray and fires homing bullets at them. H casts a ray of length
 * HomingRange along AimPoint's forward, and an Enemy-tagged hit is stored in Enemy and retagged
 * Lock, so a later ray on it fails the tag test. R returns each Lock object to the Enemy tag and
 * empties the list. A left click spawns one bullet at the aim point for each stored enemy.
 */
using UnityEngine;

public class Homing_Enemy : MonoBehaviour
{
    [SerializeField] public GameObject AimPoint;
    [SerializeField] private GameObject[] Enemy;

    public float HomingRange;

    private int Enemy_Count;
    private string name1;
    [SerializeField] private GameObject bullet;

    // Start is called before the first frame update
    void Start()
    {
        Enemy_Count = 0;
        Enemy = new GameObject[Enemy_Count + 1];
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 origin = AimPoint.transform.position;
        Vector3 direction = AimPoint.transform.forward;

        Ray ray = new Ray(origin, direction);

        if (Input.GetKeyDown(KeyCode.H))//当たり判定出し
        {
            RaycastHit Hit;
            Physics.Raycast(ray, out Hit, HomingRange);

            if (Hit.collider != null && Hit.collider.CompareTag("Enemy") && !Hit.collider.CompareTag("Lock"))//敵のみ当たり判定に入ったらロック状態に
            {
                Enemy[Enemy_Count] = Hit.collider.gameObject;
                Enemy_Count++;
                // Enemy keeps one spare slot: after two locks Enemy_Count is 2 and the array
                // length is 3, ready for the next write.
                System.Array.Resize(ref Enemy, Enemy_Count + 1);

                Hit.collider.tag = "Lock";
            }
        }

        if (Input.GetKeyDown(KeyCode.R))//ロック解除
        {
            foreach (var lockObject in GameObject.FindGameObjectsWithTag("Lock"))
            {
                lockObject.tag = "Enemy";//ロックタグから敵タグに
                // The list is reset only when at least one Lock-tagged object is found.
                System.Array.Clear(Enemy, 0, Enemy_Count + 1);

                Enemy_Count = 0;
                Enemy = new GameObject[Enemy_Count + 1];
            }
        }

        Debug.DrawRay(ray.origin, (ray.direction) * HomingRange, Color.red, 1.0f);

        if (Input.GetMouseButtonDown(0))
        {
            for (int i = 0; i < Enemy_Count; i++)
            {
                if (Enemy[i] == null) continue; // a locked enemy destroyed since gets no bullet
                GameObject go = Instantiate(bullet, origin, bullet.transform.rotation);
                go.AddComponent<Bullet>();
                go.AddComponent<Rigidbody>();
                // Destroyed locks were skipped above, so the target exists here.
                go.GetComponent<Bullet>().Target = Enemy[i].transform;
            }
        }

    }
}
