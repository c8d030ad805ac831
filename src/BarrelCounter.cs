/*
 * Rolls the object named "Player" around a circle at half time scale while Q/E or the arrow keys
 * are held, and keeps every "weak"-tagged object in WeakList, adding new ones whenever the boss's
 * Weak component raises WeakSet. When a roll ends with a weak point listed, Update picks one of
 * two moves. If the player is beyond CounterRange from a fixed point above the boss, it turns the
 * player toward WeakList[0]; otherwise CounterMove glides this object onto that weak point.
 * Touching a weak point sets its count to 10 and removes it from the list 2 s later.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BarrelCounter : MonoBehaviour
{
    // 回転中の情報
    private bool isRolling = false;
    public float rollRadius = 10f;     // 円に沿った回転半径
    public float rollDuration = 1.5f;  // 回転にかかる時間
    public float totalAngle = 360f;    // 総回転角度
    private int rollDirection = 1;	   // 1:右回り,-1:左回り
    private float rollTimer = 0f;	   // rollDurationと計算
    private Vector3 startPosition;	   // 開始時の座標
    private Quaternion startRotation;  // 開始時の角度

    public List<GameObject> WeakList = new List<GameObject>();
    private Queue<GameObject> HitWeak = new Queue<GameObject>(); // weak points touched, dropped in turn by ResetList
    public GameObject[] WeakArray;
    private GameObject Player;
    private GameObject Boss;

    public float time;
    public float CounterRange;
    private float distance;
    private float movetime;

    private bool look;
    private bool counter;

    private Vector3 currentPos;
    private Vector3 BossPos;

    private void Start()
    {
        WeakArray = GameObject.FindGameObjectsWithTag("weak");
        foreach (var item in WeakArray)
        {
            WeakList.Add(item);
        }
        Player = GameObject.Find("Player");
        Boss = GameObject.Find("Boss");
        BossPos = Boss.transform.position;
        // BossPos is captured once with y forced to 100, so distance is measured to that fixed
        // point even if the boss moves.
        BossPos.y = 100;
        distance = movetime = 0;
    }

    private void Update()
    {
        // 左右キー入力
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Q))
        {
            // Holding a key calls StartRoll every frame, but StartRoll returns while a roll runs,
            // so a held key starts the next roll on the frame after one ends.
            StartRoll(1);
        }
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.E))
        {
            StartRoll(-1);
        }

        if (isRolling)
        {
            rollTimer += Time.deltaTime;
            float t = Mathf.Clamp01(rollTimer / rollDuration); // 正規化時間
            float angle = Mathf.Deg2Rad * (t * totalAngle) * rollDirection;

            // ユニットの回転で位置と苦撃を変更
            Vector3 offset = new Vector3(0f, Mathf.Sin(angle) * rollRadius, Mathf.Cos(angle) * rollRadius - rollRadius);
            // Example: rollDuration 1.5 and rollTimer 0.75 give t 0.5 and angle π, so the offset
            // is 0 sideways and -2 × rollRadius (-20) forward. At t 0 and t 1 the offset is zero,
            // which puts the player back on startPosition.
            Player.transform.position = startPosition
                + Player.transform.right * offset.y
                + Player.transform.forward * offset.z;
            Player.transform.rotation = startRotation * Quaternion.Euler(0f, 0f, rollDirection * t * totalAngle);

            // 回転が完了したら修了
            if (t >= 1f)
            {
                isRolling = false;
                Time.timeScale = 1f;
                counter = WeakList.Count > 0;
            }
        }

        // Appends every "weak"-tagged object not yet in WeakList, then clears WeakSet so this runs
        // once per set.
        if (Boss.GetComponent<Weak>().WeakSet)
        {
            WeakArray = new GameObject[0];
            WeakArray = GameObject.FindGameObjectsWithTag("weak");
            foreach (var item in WeakArray)
            {
                if (!WeakList.Contains(item)) WeakList.Add(item);
            }
            Boss.GetComponent<Weak>().WeakSet = false;

        }

        distance = (BossPos - Player.transform.position).magnitude;

        if (counter)
        {

            // The counter flag is consumed on either branch. Both branches read WeakList[0], so
            // the flag is only raised while the list has an entry.
            if (distance > CounterRange)
            {
                Player.transform.LookAt(WeakList[0].transform.position);
                counter = false;
                return;
            }
            else if (!look)
            {
                movetime = 0;
                transform.LookAt(WeakList[0].transform.position);
                currentPos = transform.position;
                StartCoroutine(CounterMove(currentPos));
                // While look is true this branch is skipped and counter stays raised, so a counter
                // that arrives during a move starts once CounterMove ends.
                look = true;
                counter = false;
            }
        }
    }

    // 転がり処理
    void StartRoll(int direction)
    {
        if (isRolling) return;  // すでに回転中

        rollDirection = direction;
        rollTimer = 0f;
        startPosition = Player.transform.position;
        startRotation = Player.transform.rotation;
        isRolling = true;

        Time.timeScale = 0.5f;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "weak")
        {
            // A count of 10 is the level at which BossHp latches this weak point's 500 damage.
            other.GetComponent<Weak_Attack_Count>().count = 10;

            // Invoke runs on scaled time, and ResetList drops this weak point.
            HitWeak.Enqueue(other.gameObject);
            Invoke("ResetList", 2f);
        }
    }

    private IEnumerator CounterMove(Vector3 currentPos)
    {
        // For a positive time the loop runs while movetime ≤ 1 and advances movetime by deltaTime
        // / time each frame, so the glide takes about time seconds. With time 2 at 60 fps that is
        // roughly 120 frames.
        while ((time * movetime) <= time)
        {
            Vector3 pos = Vector3.Lerp(currentPos, WeakList[0].transform.position, movetime);
            transform.position = pos;
            movetime += Time.deltaTime / time;
            yield return null;
        }
        look = false;
        Debug.Log(movetime);
    }

    private void ResetList()
    {
        // Every hit schedules one ResetList after the same delay, so dequeuing removes weak points
        // in the order they were hit.
        WeakList.Remove(HitWeak.Dequeue());
        if (WeakList.Count == 0)
        {
            WeakArray = new GameObject[0];
        }
    }
}
