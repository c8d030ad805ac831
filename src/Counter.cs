using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds objects tagged "weak" and, on Escape, either faces the first one from range or moves onto
/// it; touching it forces its count to 10.
/// </summary>
public class Counter : MonoBehaviour
{
    public GameObject[] WeakArray;
    public List<GameObject> WeakList = new List<GameObject>();
    Queue<GameObject> HitWeak = new Queue<GameObject>(); // weak points touched, dropped in turn by ResetList
    GameObject Player;
    GameObject Boss;
    [Header("")] [SerializeField] GameObject obj;
    public float time;
    public float CounterRange;

    float distance;

    float movetime;

    bool look;

    Vector3 currentPos;
    Vector3 BossPos;
    // Start is called before the first frame update
    void Start()
    {
        WeakArray = GameObject.FindGameObjectsWithTag("weak");

        foreach (var node in WeakArray)
        {
            WeakList.Add(node);
        }

        Player = GameObject.Find("Player");
        Boss = GameObject.Find("Boss");
        BossPos = Boss.transform.position;
        // The boss's height is fixed at 100 for the distance check, so the player's height changes
        // the range test.
        BossPos.y = 100;
        distance = movetime = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        distance = (BossPos-Player.transform.position).magnitude;
        Debug.Log(distance);
        // New weak points are added after the old list; an entry already in the list is not added
        // again.
        if (Boss.GetComponent<Weak>().WeakSet == true)
        {
            WeakArray = new GameObject[0];
            WeakArray = GameObject.FindGameObjectsWithTag("weak");

            foreach (var node in WeakArray)
            {
                if (!WeakList.Contains(node)) WeakList.Add(node);
            }

            Boss.GetComponent<Weak>().WeakSet = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape) && WeakList.Count > 0)//当たり判定出し
        {
            if(distance > CounterRange)
            {
                Player.transform.LookAt(WeakList[0].transform.position);
            }
            else if(look == false)
            {
                movetime = 0;

                transform.LookAt(WeakList[0].transform.position);
                currentPos = transform.position;

                StartCoroutine(CounterMove(currentPos));

                look = true;
            }
        }

        // Runs every frame and stops here once the list is empty; a destroyed head entry is
        // removed one per frame.
        if(WeakList.Count == 0) return;

        if(WeakList[0] == null)
        {
            WeakList.RemoveAt(0);

            return;
        }

        if(WeakList[0] == null && WeakList[1] == null)
        {
            WeakList.Clear();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "weak")
        {
            // Setting the count straight to 10 makes Weak run that part's stun on its next Update.
            other.GetComponent<Weak_Attack_Count>().count = 10;
            // The entry is dropped after 2 seconds, once the stun has been triggered.
            HitWeak.Enqueue(other.gameObject);
            Invoke("ResetList", 2.0f);
        }
    }

    IEnumerator CounterMove(Vector3 currentPos)
    {
        // movetime goes from 0 to 1 over `time` seconds; a time of 0 divides by zero.
        while (time * movetime <= time)
        {
            Vector3 move = Vector3.Lerp(currentPos, WeakList[0].transform.position, movetime);
            this.transform.position = move;
            movetime += Time.deltaTime / time;

            yield return null;
        }
        look = false;
    }

    void ResetList()
    {
        WeakList.Remove(HitWeak.Dequeue());

        if(WeakList.Count == 0)
        {
            WeakArray = new GameObject[0];
        }
    }
}
