/*
 * Chooses and times the boss's attacks from where the player stands relative to the "Chest"
 * object. While isAttack is true and the player is inside one of three zones, lapseTime
 * accumulates. When lapseTime reaches AttackTime, an Animator bool is set, isAttack is cleared,
 * and Invoke schedules the method that clears the bool and sets isAttack again, so attacks never
 * overlap. The Weak component's step1 and step2 flags each raise coolTime once, which speeds the
 * animation and shortens AttackTime and every Invoke delay.
 */
using UnityEngine;
using UnityEngine.Events;
public class Boss_Attack : MonoBehaviour
{
    private GameObject Player;//プレイヤーのオブジェクト
    private GameObject Chest;
    private GameObject Anim;
    private GameObject Boss;

    [Header("投的の腕の取得（今は左手だけ対応しているので、Right_Handのところは何を入れても大丈夫）")] 
    [SerializeField] private GameObject Left_Hand;  //投げモーションの時の初期座標用（左手）
    [Header("投的の腕の取得（今は左手だけ対応しているので、Right_Handのところは何を入れても大丈夫）")]
    [SerializeField] private GameObject Right_Hand; //投げモーションの時の初期座標用（右手）
    [Header("投的の腕の取得（今は左手だけ対応しているので、Right_Handのところは何を入れても大丈夫）")]
    [SerializeField] private GameObject Stone;      //生成する投石物のオブジェクト

    private Transform PlayerTransform;//プレイヤーのtransformを参照する用
    private Transform ChestTransform;//ボスのthestのtransformを参照する用
    private float Leg_Distance;//プレイヤーとボス（足）の距離を格納
    private float Body_Distance;//プレイヤーとボスとの距離を格納
    public float coolTime;

    /// <summary>
    /// Integer Random.Range(1, 3) returns 1 or 2, so each two-way choice below is an even split.
    /// </summary>
    private int rnd;//3:50％のランダム

    [Header("")]
    [Header("ここの変数は再生中に変更しても反映されない")]
    [Header("叩きつけの攻撃範囲")]
    public float Slam_Distance;//攻撃範囲
    [Header("近距離攻撃の攻撃範囲")]
    public float CloseAttack_Distance;//攻撃範囲
    [Header("叩きつけと近距離攻撃の切り替えの高さ")]
    public float Punch_Height;
    [Header("遠距離攻撃の攻撃範囲")]
    public float Max_Throw_Distance;//攻撃範囲
    private float SDistance;
    private float CADistance;
    private float MTDistance;

    [Header("")]
    [Header("叩きつけ攻撃のパーティクル")]
    public ParticleSystem particle;
    private Animator anim;//アニメーション
    public float lapseTime;
    public float Stone_lapseTime;

    public float AttackTime = 5f;//攻撃インターバル

    public bool isAttack = true;
    public bool S1 = true;//演出フラグ
    public bool S2 = true;//演出フラグ

    [Header("")]
    [SerializeField] private GameObject beam;

    [Header("メモとして活用して")]
    [SerializeField, TextArea(5, 10)] public string memo = "";
    void Start()
    {
        Player = GameObject.Find("Player");//プレイヤーのオブジェクトの取得
        Chest = GameObject.Find("Chest");//Chestのオブジェクトの取得
        Anim = GameObject.Find("Chest");//アニメーターの取得用のオブジェクト取得
        Boss = GameObject.Find("Boss");//ボスのオブジェクト取得
        PlayerTransform = Player.transform;//プレイヤーのtransform取得
        ChestTransform = Chest.transform;//Chestのtransform取得
        anim = Anim.GetComponent<Animator>();//アニメーターを取得
        anim.SetFloat("AttackSpeed", 1);
        lapseTime = Stone_lapseTime = 0f;//時間の初期化
        isAttack = true;
        AttackTime = 5;
        S1 = S2 = true;
        coolTime = 1;

        // The thresholds are squared once here because Update compares squared distances. The slam
        // and throw ranges are also multiplied by 10, so Slam_Distance 5 gives 250, not 25.
        SDistance = Mathf.Pow(Slam_Distance, 2) * 10;
        CADistance = Mathf.Pow(CloseAttack_Distance, 2);
        MTDistance = Mathf.Pow(Max_Throw_Distance, 2) * 10;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = PlayerTransform.position;//プレイヤーの座標を取得
        // Leg_pos drops the chest to y 0, so the slam range is measured to a ground point under
        // the chest.
        Vector3 Leg_pos = new Vector3(ChestTransform.position.x,0, ChestTransform.position.z);//Chestのx,z座標を取得
        Vector3 Body_pos = ChestTransform.position; //Chestの座標を取得

        Leg_Distance = (playerPos - Leg_pos).sqrMagnitude;//プレイヤーとボスの距離のルートなし
        Body_Distance = (playerPos - Body_pos).sqrMagnitude;//プレイヤーとボスの距離のルートなし

        if (S1 && Boss.GetComponent<Weak>().step1 )
        {
            coolTime = 1.2f;
            S1 = false;
            // Example: from the initial 5 s, step1 gives 5 / 1.2 ≈ 4.166, which is floored to one
            // decimal as 4.1.
            AttackTime = AttackTime / coolTime;
            AttackTime = Mathf.Floor(AttackTime * 10) / 10;
            anim.SetFloat("AttackSpeed", coolTime);
        }
        if (S2 && Boss.GetComponent<Weak>().step2)
        {
            coolTime = 1.4f;
            S2 = false;
            // Multiplying by 1.2 undoes the step1 division before dividing by 1.4: 4.1 × 1.2 / 1.4
            // ≈ 3.514, which floors to 3.5. If step2 comes while AttackTime is still 5, the result
            // is 4.2.
            AttackTime = (AttackTime * 1.2f) / coolTime;
            AttackTime = Mathf.Floor(AttackTime * 10) / 10;
            anim.SetFloat("AttackSpeed", coolTime);
        }

        // The zones are tested in order. Slam applies below Punch_Height within the slam range,
        // close attacks apply up to 100 above it, and the ranged branch covers distances between
        // the close and throw ranges. Outside every zone, lapseTime keeps its value and does not
        // advance.
        if (isAttack && (Leg_Distance < SDistance) && (playerPos.y <= Punch_Height))//プレイヤーのyがPunch_Height以下の時足狙いの攻撃をする
        {

            lapseTime += Time.deltaTime;
            if (lapseTime >= AttackTime)
            {
                anim.SetBool("is_Slam", true);
                // Dividing by coolTime keeps these events in step with the AttackSpeed float set
                // to the same value. At 1.4 the slam ends after about 3.2 s.
                Invoke("Explosion", 3f / coolTime);
                Invoke("Slam", 4.5f / coolTime);
                isAttack = false;
                lapseTime = 0;
            }

        }

        else if (isAttack && (Body_Distance < CADistance) && (playerPos.y > Punch_Height && playerPos.y <= Punch_Height + 100))//プレイヤーのyがPunch_Heightより大きくPunch_Height+100以下の時
        {
            lapseTime += Time.deltaTime;
            if (lapseTime >= AttackTime)
            {
                rnd = Random.Range(1, 3);

                if (rnd == 1)
                {
                    anim.SetBool("is_Punch", true);
                    Invoke("Punch", 3f / coolTime);
                    isAttack = false;
                    lapseTime = 0;
                }

                if (rnd == 2)
                {
                    anim.SetBool("is_Sweep", true);
                    Invoke("Sweep", 3.5f / coolTime);
                    isAttack = false;
                    lapseTime = 0;
                }
            }
        }
        else if(isAttack && (Body_Distance >= CADistance) && (Body_Distance < MTDistance))
        {
            lapseTime += Time.deltaTime;
            if (lapseTime >= AttackTime)
            {
                rnd = Random.Range(1, 3);
                
                if (rnd == 1)
                {
                    anim.SetBool("is_Throw", true);
                    Invoke("Throw", 9.5f / coolTime);
                    // The stone is released at 3.5 s, well before Throw reopens attacks at 9.5 s.
                    // Both delays are divided by coolTime.
                    Invoke("Stone_Throw", 3.5f / coolTime);
                    isAttack = false;
                    lapseTime = 0;
                }

                if (rnd == 2)
                {
                    anim.SetBool("is_Beam", true);
                    // Enabling the beam object runs Boss_Beam's OnEnable, which resets and re-aims
                    // the beams each time. Beam disables it again.
                    beam.SetActive(true);
                    Invoke("Beam", 4.1f / coolTime);
                    isAttack = false;
                    lapseTime = 0;
                }
            }
        }
    }
    void Slam()
    {
        
        anim.SetBool("is_Slam", false);
        isAttack = true;
    }
    void Explosion()
    {
        particle.transform.position = Left_Hand.transform.position;
        particle.Play();
    }
    void Sweep()
    {
        anim.SetBool("is_Sweep", false);
        isAttack = true;
    }
    void Punch()
    {
        anim.SetBool("is_Punch", false);
        isAttack = true;
    }
    void Throw()
    {
        anim.SetBool("is_Throw", false);
        isAttack = true;
    }
    void Stone_Throw()
    {
        // The template Stone is hidden, and a clone launched from its position with Throw2 enabled
        // is destroyed after 10 s.
        Stone.gameObject.SetActive(false);
        GameObject stone_obj = Instantiate(Stone, Stone.transform.position, Quaternion.identity);

        stone_obj.SetActive(true);
        stone_obj.GetComponent<Throw2>().enabled = true;

        Destroy(stone_obj, 10f);
        
    }

    void Beam()
    {
        anim.SetBool("is_Beam", false);

        // Clears the flag and switches off the beam object that the beam branch switched on.
        beam.GetComponent<Boss_Beam>().beam = false;
        beam.SetActive(false);

        isAttack = true;
    }
}
