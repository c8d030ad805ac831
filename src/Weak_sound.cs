/*
 * Tracks six weak points in three pairs. Each frame, any point whose Weak_Attack_Count reaches 10
 * is hidden, its count is reset, its break animation plays and the Boss_Attack on Chest pauses; a
 * timed Invoke ends the animation and resumes attacks. Once both points of a pair have broken and
 * the Animator is in Boss_Idle, the boss is stunned and the next pair is revealed. Elbows set
 * step1 and reveal the knees, knees set step2 and reveal the shoulders, and shoulders set isClear.
 */
using UnityEngine;
using CriWare;

public class Weak_sound : MonoBehaviour
{
    [SerializeField] private GameObject Elbow_L;
    [SerializeField] private GameObject Elbow_R;
    [SerializeField] private GameObject Knee_L;
    [SerializeField] private GameObject Knee_R;
    [SerializeField] private GameObject Shoulder_L;
    [SerializeField] private GameObject Shoulder_R;
    [SerializeField] private GameObject Chest;
    private GameObject Boss;
    private Animator anim;
    private bool elbow_left;
    private bool elbow_right;
    private bool knee_left;
    private bool knee_right;
    private bool shoulder_left;
    private bool shoulder_right;
    public bool step1;
    public bool step2;
    public bool isClear;
    //cri
    public CriWare.Assets.CriAtomCueReference breakElbowCue;
    public CriWare.Assets.CriAtomCueReference breakKneeCue;
    public CriWare.Assets.CriAtomCueReference breakShoulderCue;


    // Start is called before the first frame update
    void Start()
    {
        anim = Chest.GetComponent<Animator>();
        elbow_left = elbow_right = false;
        knee_left = knee_right = false;
        shoulder_left = shoulder_right = false;
        Boss = GameObject.Find("Boss");
        step1 = step2 = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The Start_ method resets count to 0 in the same frame, so each break triggers once even
        // though this check runs every frame.
        if (Elbow_L.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();
            Start_Elbow_L();
            Invoke("Stop_Elbow_L", 1.45f);
        }

        if (Elbow_R.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();
            Start_Elbow_R();
            Invoke("Stop_Elbow_R", 2.5f);
        }

        if (Knee_L.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();
            Start_Knee_L();
            Invoke("Stop_Knee_L", 1.3f);
        }

        if (Knee_R.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();
            Start_Knee_R();
            Invoke("Stop_Knee_R", 1.3f);
        }

        if (Shoulder_L.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();
            Start_Shoulder_L();
            Invoke("Stop_Shoulder_L", 1.45f);
        }

        if (Shoulder_R.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();
            Start_Shoulder_R();
            Invoke("Stop_Shoulder_R", 2.5f);
        }

        // Requiring Boss_Idle holds the stun until the break animations are over; a broken pair
        // keeps its flags and waits here until the state is idle.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("Boss_Idle") && elbow_left == true && elbow_right == true)
        {
            // The flags are cleared right away, so these Invokes are queued once per pair.
            step1 = true;
            Stop_Attack();
            elbow_left = elbow_right = false;
            // From this frame, the stun starts at 2 s, ends at 10 s, and the knees appear at 14 s.
            Invoke("Start_Stun", 2f);
            Invoke("Stop_Stun", 10f);
            Invoke("ApearStep1", 14f);
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Boss_Idle") && knee_left == true && knee_right == true)
        {
            step2 = true;
            Stop_Attack();
            knee_left = knee_right = false;
            Invoke("Start_Stun", 2f);
            Invoke("Stop_Stun", 10f);
            Invoke("ApearStep2", 14f);
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Boss_Idle") && shoulder_left == true && shoulder_right == true)
        {
            // No Stop_Stun is scheduled after the shoulders, so is_Stun stays set.
            isClear = true;
            Stop_Attack();
            shoulder_left = shoulder_right = false;
            Invoke("Start_Stun", 2f);
        }
    }

    /// <summary>
    /// Clears all four attack bools so that no attack state stays requested during a break or stun.
    /// </summary>
    void Stop_Attack()
    {
        anim.SetBool("is_Slam", false);
        anim.SetBool("is_Sweep", false);
        anim.SetBool("is_Punch", false);
        anim.SetBool("is_Throw", false);
    }

    /// <summary>
    /// Every Start_ method keeps the same order: it pauses Boss_Attack and zeroes its lapseTime,
    /// hides the point, sets its bool and clears its partner's, and jumps to the matching Animator
    /// state with Play. It then resets the hit count and marks the point broken.
    /// </summary>
    void Start_Elbow_L()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Elbow_L.SetActive(false);
        anim.SetBool("Elbow_L", true);
        anim.SetBool("Elbow_R", false);
        anim.Play("Elbow_L");
        Elbow_L.GetComponent<Weak_Attack_Count>().count = 0;
        elbow_left = true;
    }

    /// <summary>
    /// Each Stop_ method only clears its bool and resumes Boss_Attack; the point stays hidden.
    /// </summary>
    void Stop_Elbow_L()
    {
        anim.SetBool("Elbow_L", false);
        Chest.GetComponent<Boss_Attack>().isAttack = true;
    }

    void Start_Elbow_R()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Elbow_R.SetActive(false);
        anim.SetBool("Elbow_R", true);
        anim.SetBool("Elbow_L", false);
        anim.Play("Elbow_R");
        Elbow_R.GetComponent<Weak_Attack_Count>().count = 0;
        elbow_right = true;
    }

    void Stop_Elbow_R()
    {
        anim.SetBool("Elbow_R", false);
        Chest.GetComponent<Boss_Attack>().isAttack = true;
    }

    void Start_Knee_L()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Knee_L.SetActive(false);
        anim.SetBool("Knee_L", true);
        anim.SetBool("Knee_R", false);
        anim.Play("Knee_L");
        Knee_L.GetComponent<Weak_Attack_Count>().count = 0;
        knee_left = true;
    }

    void Stop_Knee_L()
    {
        anim.SetBool("Knee_L", false);
        Chest.GetComponent<Boss_Attack>().isAttack = true;
    }

    void Start_Knee_R()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Knee_R.SetActive(false);
        anim.SetBool("Knee_R", true);
        anim.SetBool("Knee_L", false);
        anim.Play("Knee_R");
        Knee_R.GetComponent<Weak_Attack_Count>().count = 0;
        knee_right = true;
    }

    void Stop_Knee_R()
    {
        anim.SetBool("Knee_R", false);
        Chest.GetComponent<Boss_Attack>().isAttack = true;
    }

    void Start_Shoulder_L()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Shoulder_L.SetActive(false);
        anim.SetBool("Shoulder_L", true);
        anim.SetBool("Shoulder_R", false);
        anim.Play("Shoulder_L");
        Shoulder_L.GetComponent<Weak_Attack_Count>().count = 0;
        shoulder_left = true;
    }

    void Stop_Shoulder_L()
    {
        anim.SetBool("Shoulder_L", false);
        Chest.GetComponent<Boss_Attack>().isAttack = true;
    }

    void Start_Shoulder_R()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Shoulder_R.SetActive(false);
        anim.SetBool("Shoulder_R", true);
        anim.SetBool("Shoulder_L", false);
        anim.Play("Shoulder_R");
        Shoulder_R.GetComponent<Weak_Attack_Count>().count = 0;
        shoulder_right = true;
    }

    void Stop_Shoulder_R()
    {
        anim.SetBool("Shoulder_R", false);
        Chest.GetComponent<Boss_Attack>().isAttack = true;
    }

    /// <summary>
    /// Activates the knee points, queued 14 s after the elbow pair check.
    /// </summary>
    void ApearStep1()
    {
        Knee_L.SetActive(true);
        Knee_R.SetActive(true);
    }

    void ApearStep2()
    {
        Shoulder_L.SetActive(true);
        Shoulder_R.SetActive(true);
    }

    /// <summary>
    /// Also disables the Boss_Look component on Boss until Stop_Stun enables it again.
    /// </summary>
    void Start_Stun()
    {
        anim.SetBool("is_Stun", true);
        Chest.GetComponent<Boss_Attack>().isAttack = false;
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;
        Boss.GetComponent<Boss_Look>().enabled = false;
    }

    /// <summary>
    /// Clears the broken flags of all three pairs, then resumes attacks and Boss_Look.
    /// </summary>
    void Stop_Stun()
    {
        anim.SetBool("is_Stun", false);
        elbow_left = elbow_right = false;
        knee_left = knee_right = false;
        shoulder_left = shoulder_right = false;
        Chest.GetComponent<Boss_Attack>().isAttack = true;
        Boss.GetComponent<Boss_Look>().enabled = true;
    }
}
