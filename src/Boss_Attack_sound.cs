/*
 * Runs the boss's slam, punch, sweep and throw attacks based on how far the player is from the
 * Chest object. Update picks an attack, sets its Animator bool, and uses Invoke to schedule the
 * attack's effect and a reset method. The reset method clears the bool and sets isAttack again, so
 * no new attack starts in between. When the Weak component on Boss reports step1 or step2, the
 * animation speed, AttackTime and every Invoke delay are scaled by coolTime.
 */
using UnityEngine;
using CriWare;

public class Boss_Attack_sound : MonoBehaviour
{
    private GameObject Player;
    private GameObject Chest;
    private GameObject Anim;
    private GameObject Boss;
    [SerializeField] private GameObject Left_Hand;
    [SerializeField] private GameObject Right_Hand;
    [SerializeField] private GameObject Stone;

    private Transform PlayerTransform;
    private Transform ChestTransform;
    private float Leg_Distance;
    private float Body_Distance;

    public float Slam_Distance;
    public float Punch_Distance;
    public float Punch_Height;
    public float Max_Throw_Distance;

    public ParticleSystem particle;

    private Animator anim;
    public float lapseTime;
    public float Stone_lapseTime;
    public float AttackTime;
    public bool isAttack;

    public bool S1;
    public bool S2;

    private float coolTime;
    private int rnd;

    public CriAtomExPlayer bossSEPlayer;

    private CriWare.Assets.CriAtomCueReference throwStoneCue;

    // Start is called before the first frame update
    void Start()
    {
        // The lookups by name run once, so the scene needs objects named Player, Chest and Boss;
        // the Animator is also taken from Chest.
        Player = GameObject.Find("Player");
        Chest = GameObject.Find("Chest");
        Anim = GameObject.Find("Chest");
        Boss = GameObject.Find("Boss");
        PlayerTransform = Player.transform;
        ChestTransform = Chest.transform;
        anim = Anim.GetComponent<Animator>();
        anim.SetFloat("AttackSpeed", 1f);
        lapseTime = Stone_lapseTime = 0;
        isAttack = true;
        AttackTime = 5;
        S1 = true;
        S2 = true;
        coolTime = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = PlayerTransform.position;
        // Leg_pos puts the chest at height 0, so Leg_Distance ignores the player's height. Both
        // distances are squared, so the range fields are compared as squares: a 30-unit range
        // needs 900.
        Vector3 Leg_pos = new Vector3(ChestTransform.position.x, 0, ChestTransform.position.z);
        Vector3 Body_pos = ChestTransform.position;
        Leg_Distance = (playerPos - Leg_pos).sqrMagnitude;
        Body_Distance = (playerPos - Body_pos).sqrMagnitude;
        if(S1 == true && Boss.GetComponent<Weak>().step1 == true)
        {
            // S1 makes this run only once. With AttackTime 5: 5 / 1.2 * 10 = 41.67, floored to 41,
            // gives 4.1 s.
            coolTime = 1.2f;
            S1 = false;
            AttackTime = AttackTime / coolTime * 10;
            AttackTime = Mathf.Floor(AttackTime) / 10;
            anim.SetFloat("AttackSpeed", coolTime);
        }
        if(S2 == true && Boss.GetComponent<Weak>().step2 == true)
        {
            coolTime = 1.4f;
            S2 = false;
            // Multiplying by 1.2 first rescales from the step-1 value: 4.1 * 1.2 / 1.4 * 10 =
            // 35.14, floored to 35, gives 3.5 s.
            AttackTime = AttackTime * 1.2f / coolTime * 10;
            AttackTime = Mathf.Floor(AttackTime) / 10;
            anim.SetFloat("AttackSpeed", coolTime);
        }
        // The branches are tried in order, so slam range wins over punch range. lapseTime grows
        // only while a branch matches, and it carries over when the player moves between ranges.
        if (isAttack == true && Leg_Distance < Slam_Distance)
        {
            //Slam
            lapseTime += Time.deltaTime;
            if (lapseTime >= AttackTime)
            {
                //攻撃動作開始
                anim.SetBool("is_Slam",true);
                // The delays divide by coolTime just as the animation speed multiplies by it: at
                // 1.2 the explosion plays after 2.5 s and Slam resets after 3.75 s.
                Invoke("Explosion", 3 / coolTime);
                Invoke("Slam", 4.5f / coolTime);
                isAttack = false;
                lapseTime = 0;
            }
        }

        else if (isAttack == true && Body_Distance < Punch_Distance && playerPos.y > Punch_Height)
        {
            //Punch or Sweep
            lapseTime += Time.deltaTime;
            if (lapseTime >= AttackTime)
            {
                //何をするかをランダムで決める
                rnd = Random.Range(0, 3);
                if (rnd <= 1)
                {
                    anim.SetBool("is_Punch", true);
                    Invoke("Punch", 3 / coolTime);
                    isAttack = false;
                    lapseTime = 0;
                }
                else if(rnd == 2)
                {
                    anim.SetBool("is_Sweep", true);
                    Invoke("Sweep", 3.5f / coolTime);
                    isAttack = false;
                    lapseTime = 0;
                }
            }
        }
        else if (isAttack == true && Body_Distance >= Punch_Distance && Body_Distance < Max_Throw_Distance)
        {
            //throw
            lapseTime += Time.deltaTime;
            if (lapseTime >= AttackTime)
            {
                Stone.gameObject.SetActive(true);
                anim.SetBool("is_Throw",true);
                Invoke("Stone_Throw", 3.5f / coolTime);
                Invoke("Throw", 9.5f / coolTime);
                isAttack = false;
                lapseTime = 0;
            }
        }
        Debug.Log(AttackTime);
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

    /// <summary>
    /// Stone is deactivated before Instantiate, so the copy starts inactive and is activated
    /// afterwards. The copy gets Throw2 enabled and is removed after 10 s, while Stone stays as the
    /// template.
    /// </summary>
    void Stone_Throw()
    {
        Stone.gameObject.SetActive(false);
        GameObject stone_obj = Instantiate(Stone, Stone.transform.position, Quaternion.identity);
        stone_obj.SetActive(true);
        stone_obj.GetComponent<Throw2>().enabled = true;
        Destroy(stone_obj, 10.0F);
    }
}
