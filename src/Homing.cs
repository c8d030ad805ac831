/*
 * Locks enemies hit by a ray from the aim point and fires bullet volleys. Pressing H casts up to
 * HomingRange. A hit on an Enemy-tagged collider is stored, marked by activating its first child
 * and retagged Lock, and a volley then starts whether or not anything was locked. Pressing R
 * returns every Lock tag to Enemy, empties the stored list and hides all objects tagged mark.
 */
using System.Collections;
using UnityEngine;

public class Homing : MonoBehaviour
{

    [SerializeField] public GameObject AimPoint;
    [SerializeField] GameObject[] Enemy;
    public float HomingRange;
    int Enemy_Count;

    [SerializeField] private GameObject Bullet;

    [SerializeField] private GameObject Shotpos;

    [SerializeField, Min(1)] private int iterationCount;

    [SerializeField] private float interval = 0.1f;

    WaitForSeconds intervalWait;

    float destroyTime;

    string name1;

    // Start is called before the first frame update
    void Start()
    {
        Enemy_Count = 0;
        // The array keeps one empty slot at index Enemy_Count. Each lock fills that slot and the
        // resize adds the next one, so after two locks it holds three slots.
        Enemy = new GameObject[(Enemy_Count + 1)];

        intervalWait = new WaitForSeconds(interval);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 position = AimPoint.transform.position;
        Vector3 direction = AimPoint.transform.forward;
        Ray ray = new Ray(position, direction);


        if (Input.GetKeyDown(KeyCode.H))
        {
            RaycastHit hit;
            Physics.Raycast(ray, out hit, HomingRange);

            // Retagging to Lock makes a later hit on the same enemy fail the Enemy check, so each
            // enemy is stored once until R resets the tags.
            if (hit.collider != null && hit.collider.CompareTag("Enemy") && !hit.collider.CompareTag("Lock"))
            {

                Enemy[Enemy_Count] = hit.collider.gameObject;


                // Needs the enemy to have at least one child, because GetChild throws otherwise.
                hit.collider.gameObject.transform.GetChild(0).gameObject.SetActive(true);
               
              
                Enemy_Count++;

                System.Array.Resize(ref Enemy, Enemy_Count + 1);



                hit.collider.tag = "Lock";

             
               

            }

            StartCoroutine("BulletCreate");

        }


        if (Input.GetKeyDown(KeyCode.R))
        {
                        

            // "Lock"というタグが付いているオブジェクトを取得
            GameObject[] lockObjects = GameObject.FindGameObjectsWithTag("Lock");

            foreach (GameObject lockObject in lockObjects)
            {
                // タグを元に戻す
                lockObject.tag = "Enemy";

                //配列にあるオブジェクトを初期化
                System.Array.Clear(Enemy, 0, Enemy_Count + 1);
                Enemy_Count = 0;
                
            }

            GameObject[] markerObjects = GameObject.FindGameObjectsWithTag("mark");

            foreach (GameObject marker in markerObjects)
            {
                // オブジェクトを非アクティブ化
                marker.SetActive(false);
            }


            // Time only accumulates on frames where R is pressed, so the object is destroyed on
            // the R press that takes the total past 6 seconds.
            destroyTime += Time.deltaTime;

            if (destroyTime > 6)
            {

                Object.Destroy(gameObject);
            }
        }

        // カメラの視点から、照準の位置までに赤いレイを描く
        Debug.DrawRay(ray.origin, ray.direction * this.HomingRange, Color.red, 1.0f);
    }

    IEnumerator BulletCreate()
    {
        // iterationCount回繰り返し“Instantiate()”メソッドを呼び出しインスタンスを生成
        for (int i = 0; i < iterationCount; i++)
        {
            // 生成して発射するまで時間を開ける
            yield return intervalWait;
            // Bullets spawn unrotated, and the first one waits a full interval: with 3 iterations
            // at 0.1 s they appear at about 0.1, 0.2 and 0.3 s.
            Instantiate(Bullet, Shotpos.transform.position, Quaternion.identity);
        }
    }
}
