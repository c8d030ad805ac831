/*
 * Handles the player being struck and countering. Entering an "AttackArea" trigger costs 10 HP
 * unless a roll is running, and it always pushes the player away and disables the child's
 * colliders for half a second. A hit during a roll instead halves time and sets isAttack. A roll
 * from Q/E or the arrow keys moves the player around a circle over rollDuration. When a struck
 * roll ends with a weak point listed, Update either turns the player to WeakList[0] or, within
 * CounterRange, runs CounterMove to glide onto it. Touching a weak point while isAttack is set
 * marks its count as 10 and removes it from the list 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Control_PlayerHit : MonoBehaviour
{
    public float force = 1f;//吹っ飛ばしの力
    private float rollRadius = 10f;     // 円に沿った回転半径
    private float rollDuration = 1.5f;  // 回転にかかる時間
    private float totalAngle = 360f;    // 総回転角度

    private float counterT = 0.5f;
    private float rollDirection = 1;     // 1:右回り,-1:左回り

    public List<GameObject> WeakList = new List<GameObject>();
    private Queue<GameObject> HitWeak = new Queue<GameObject>(); // weak points touched, dropped in turn by ResetList

    [SerializeField] private GameObject Player;
    [SerializeField] private GameObject Child;
    [SerializeField] private GameObject Boss;
    Rigidbody rb;

    [Header("PlayerのHP管理")]
    [SerializeField] private Slider HP;//UI
    public int currenHP = 100;        //プレイヤーのHP
    public bool isDeath;            //死亡判定

    private Control_PlayerMove playerMove;//Playerの移動の参照用
    Vector3 myPos;//自身の座標
    Vector3 AreaPos;//AttackAreaの座標
    Vector3 Direction;//方向ベクトル
    Vector3 Power;//吹っ飛ぶ力
    float Vec_size;//ベクトルの大きさ
    private Transform ChildTransform;//Childのtransformの参照用
    private Transform myTransform;//自身のtransformの参照用
    private Transform AreaTransform;//AttackAreaのtransformの参照用

    private float rollTimer = 0f;
    [SerializeField] private float distance;
    [SerializeField] private float movetime;
    [SerializeField] private float time;
    [SerializeField] private float CounterRange;
    [SerializeField] private float Timer;

    private Vector3 startPosition;    // 開始時の座標
    private Vector3 currentPos;       // 回転中なら今の座標
    private Vector3 BossPos;

    private Quaternion startRotation; // 開始時の角度

    public GameObject[] WeakArray;    // 弱点部位を
    public BoxCollider[] Box;         // 子のBoxColliderを参照
    public CapsuleCollider[] Capsule; // 子のCappsuleColliderを参照

    [SerializeField] private bool isWait; // カウンターの受付などのフラグ
    [SerializeField] private bool isRolling;// 転がり中のフラグ
    [SerializeField] private bool isCounter;// 演出フラグ
    [SerializeField] private bool isAttack; // 攻撃時のフラグ
    [SerializeField] private bool isLook;   // 演出フラグ
    void Start()
    {
        //初期化
        currenHP = 100;
        distance = movetime = 0;
        BossPos = Boss.transform.position;
        // BossPos is captured once with y set to 100, and distance is measured to that fixed
        // point.
        BossPos.y = 100;
        myTransform = transform;
        ChildTransform = Player.transform.GetChild(0);
        Child = ChildTransform.gameObject;
        playerMove = GetComponent<Control_PlayerMove>();
        // Player changes three times in Start. The serialized value supplies the child transform,
        // this object supplies the Rigidbody, and then the object named "Player" is used by the
        // roll and distance code.
        Player = gameObject;
        rb = Player.GetComponent<Rigidbody>();
        WeakArray = GameObject.FindGameObjectsWithTag("weak");
        foreach (var item in WeakArray)
        {
            WeakList.Add(item);
        }
        Player = GameObject.Find("Player");
        Boss = GameObject.Find("Boss");
        Box = Child.GetComponents<BoxCollider>();
        Capsule = Child.GetComponents<CapsuleCollider>();

    }

    void Update()
    {
        HP.value = currenHP;//UIに残りのHPを表示
        // isDeath needs HP below zero, so at exactly 0 it stays false. Each hit takes 10 from the
        // initial 100.
        if (currenHP < 0)//プレイヤーのHPが0を下回った時
        {
            isDeath = true;//死亡判定
        }

        // カウンター入力(同時に押されたら判定は行われない仕様)
        if (!isRolling)
        {
            // If both sides are pressed in the same frame, the else-if lets the left keys win.
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.Q))
            {
                StartRoll(1);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.E))
            {
                StartRoll(-1);
            }
        }

        // カウンターの受付
        if (isWait)
        {
            Timer += Time.deltaTime;

            // Both branches reset Timer and clear isWait, so the wait window ends on the first
            // frame after a hit whatever the roll state.
            if (Timer < counterT && isRolling)
            {
                Timer = 0;
                isWait = false;
            }
            else
            {
                Timer = 0;
                isWait = false;
            }
        }

        // カウンターモーション
        if (isRolling)
        {
            rollTimer += Time.deltaTime;
            float t = Mathf.Clamp01(rollTimer / rollDuration); // 正規化時間
            float angle = Mathf.Deg2Rad * (t * totalAngle) * rollDirection;

            // ユニットの回転で位置と苦撃を変更
            Vector3 offset = new Vector3(0f, Mathf.Sin(angle) * rollRadius, Mathf.Cos(angle) * rollRadius - rollRadius);
            // Example: at t 0.25 (rollTimer 0.375 s) the angle is π/2 × rollDirection. That gives
            // a sideways offset of ±rollRadius (±10) and a forward offset of -10.
            Player.transform.position = startPosition
                + Player.transform.right * offset.y
                + Player.transform.forward * offset.z;
            Player.transform.rotation = startRotation * Quaternion.Euler(0f, 0f, rollDirection * t * totalAngle);

            // 回転が完了したら修了
            if (t >= 1f)
            {
                isRolling = false;
                // This restores the speed that a hit during the roll halved. StartRoll itself
                // leaves the time scale unchanged.
                Time.timeScale = 1f;
                // A counter only follows a roll that was struck by an AttackArea, and only while a
                // weak point is listed; without one the strike is dropped.
                if (isAttack)
                {
                    isCounter = WeakList.Count > 0;
                    isAttack = isCounter;
                }
            }
        }

        if (isCounter)
        {
            // distance still holds the previous frame's value, because it is recomputed at the end
            // of Update. Out of range, the counter is dropped and isAttack cleared.
            if (distance > CounterRange)
            {
                Player.transform.LookAt(WeakList[0].transform.position);
                isCounter = false;
                isAttack = false;
            }
            else if (!isLook)
            {
                movetime = 0;
                transform.LookAt(WeakList[0].transform.position);
                currentPos = transform.position;
                StartCoroutine(CounterMove(currentPos));
                // While isLook is true this branch is skipped and isCounter stays raised, so the
                // counter waits for the running CounterMove to finish.
                isLook = true;
                isCounter = false;
            }
        }

        // New weak points are added only if not already listed, and lowering WeakSet makes this
        // run once per raise.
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
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "AttackArea")//ボスの攻撃範囲に入ったら
        {
            isWait = true;

            if (!isRolling)
            {
                currenHP -= 10;
            }
            else
            {
                isAttack = true;
                Time.timeScale = 0.5f;
            }

            // WaitForSeconds uses scaled time, so at a time scale of 0.5 the colliders stay off
            // for one real second.
            StartCoroutine("ColliderStop"); // プレイヤーの子オブジェクトのコライダーを一時的に無効にする

            myPos = myTransform.position;//自身の座標を取得
            AreaTransform = other.gameObject.transform;//攻撃範囲のtransformを取得
            AreaPos = AreaTransform.position;//攻撃範囲の座標を取得
            // Direction points from the attack area toward the player, so the impulse pushes
            // away from it.
            Direction = myPos - AreaPos;//方向ベクトル算出
            Vec_size = Direction.magnitude;//ベクトルの大きさを算出
            // Dividing by the distance d gives a magnitude of 50 at any distance.
            Power = (50 /*吹っ飛び力*/ / Vec_size) * Direction;//吹っ飛び力を算出

            rb.AddForce(Power * force, ForceMode.Impulse);//算出した力を加えてプレイヤーを吹っ飛ばす
            // Every hit schedules its own ForceReset, so two hits within 3 s reset the Rigidbody
            // and Control_PlayerMove twice.
            Invoke("ForceReset", 3); // 3秒経過後にプレイヤーの動作をリセット
        }

        // isAttack stays set until the roll ends with no counter or CounterMove clears it 1 s
        // after arriving, so weak hits count only in that window.
        if (other.gameObject.tag == "weak" && isAttack)
        {
            other.GetComponent<Weak_Attack_Count>().count = 10;
            HitWeak.Enqueue(other.gameObject);

            // Each ResetList dequeues the oldest hit. If the same weak point was queued twice, the
            // second Remove finds nothing and leaves the list unchanged.
            Invoke("ResetList", 2f);
        }
    }

    private void ForceReset()
    {
        rb.Sleep();//プレイヤーの動作のリセット
        playerMove.isInitialize = true;//Playerの移動用のスクリプトの動作のリセット
    }
    private IEnumerator ColliderStop()
    {
        foreach (BoxCollider box in Box)
        {
            box.enabled = false;
        }
        foreach (CapsuleCollider capsule in Capsule)
        {
            capsule.enabled = false;
        }
        yield return new WaitForSeconds(0.5f);

        foreach (BoxCollider box in Box)
        {
            box.enabled = true;
        }
        foreach (CapsuleCollider capsule in Capsule)
        {
            capsule.enabled = true;
        }
    }

    // 転がり処理
    void StartRoll(int direction)
    {
        rollDirection = direction;
        rollTimer = 0f;
        startPosition = Player.transform.position;
        startRotation = Player.transform.rotation;
        isRolling = true;
    }

    // カウンを撃ち込むまでの演出用
    private IEnumerator CounterMove(Vector3 currentPos)
    {
        // For a positive time the loop runs while movetime ≤ 1, so the glide lasts about time
        // seconds. With time 0.5 at 60 fps that is about 30 frames.
        while ((time * movetime) <= time)
        {
            Vector3 pos = Vector3.Lerp(currentPos, WeakList[0].transform.position, movetime);
            transform.position = pos;
            movetime += Time.deltaTime / time;
            yield return null;
        }
        Debug.Log(movetime);
        // isLook is released on arrival so another counter may begin, while isAttack stays set one
        // more scaled second for the weak-point hit to register.
        isLook = false;
        yield return new WaitForSeconds(1f);
        isAttack = false;
    }

    private void ResetList()
    {
        WeakList.Remove(HitWeak.Dequeue());
        if (WeakList.Count == 0)
        {
            WeakArray = new GameObject[0];
        }
    }
}
