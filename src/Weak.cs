/*
 * Runs the boss's weak-point phases. Each frame Update checks the hit counts of the six weak
 * points. At 10 it halts every attack and starts that part's stun, which hides the part, zeroes
 * its count and marks it broken, and it schedules the end of the stun with Invoke. When both parts
 * of a pair are broken and layer 0 is in Boss_Idle, a phase change follows. The elbows and then
 * the knees each lead to a stun from 2 s to 10 s and, at 14 s, to the next pair appearing with
 * WeakSet raised; the shoulders lead only to the stun start.
 */
using CriWare;
using CriWare.Assets;
using UnityEngine;

public class Weak : MonoBehaviour
{
    [Header("それぞれの弱点部位のオブジェクトを入れる")]
    [SerializeField] GameObject Elbow_L;
    [SerializeField] GameObject Elbow_R;
    [SerializeField] GameObject Knee_L;
    [SerializeField] GameObject Knee_R;
    [SerializeField] GameObject Shoulder_L;
    [SerializeField] GameObject Shoulder_R;

    GameObject Chest;
    GameObject Boss;

    Animator anim;

    /// <summary>
    /// Broken flags are set true by the matching Start_ method and cleared once their pair's phase
    /// change runs.
    /// </summary>
    bool elbow_left;//①エネルギー体左が壊れたか
    bool elbow_right;//①エネルギー体右が壊れたか
    bool knee_left;//②エネルギー体左が壊れたか
    bool knee_right;//②エネルギー体右が壊れたか
    bool shoulder_left;//③エネルギー体左が壊れたか
    bool shoulder_right;//③エネルギー体右が壊れたか

    /// <summary>
    /// Raised at a phase change and never cleared here.
    /// </summary>
    public bool step1;//1段階目に進めるか フェーズ変更時に保存
    public bool step2;//2段階目に進めるか フェーズ変更時に保存

    /// <summary>
    /// Raised when a new pair appears; Counter polls it, adds the new weak points to its list and
    /// sets it back to false.
    /// </summary>
    public bool WeakSet;//エネルギー体を生成する

    [Header("")]
    [Header("メモとして活用して")] [SerializeField][TextArea(5,10)] public string memo;

    [SerializeField] CriAtomCueReference breakCueReference;//破壊の再生
    CriAtomExPlayer atomExPlayer;//AdxExPlayerオブジェクト

    // Start is called before the first frame update
    void Start()
    {
        Boss = GameObject.Find("Boss");
        Chest = GameObject.Find("Chest");
        // The animator on Chest holds every stun and attack parameter and is the one read for the
        // Boss_Idle test.
        anim = Chest.GetComponent<Animator>();
        elbow_left = elbow_right = false;
        knee_left = knee_right = false;
        shoulder_left = shoulder_right = false;

        step1 = step2 = false;

        atomExPlayer = new CriAtomExPlayer();
    }

    // Update is called once per frame
    void Update()
    {

        //右左両スタン
        if (Elbow_L.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            // Start_Elbow_L zeroes the count in this same frame, so this block runs once each time
            // the count reaches 10; Counter writes 10 directly, so one counter hit is enough.
            Stop_Attack();

            Start_Elbow_L();
            // Invoke finds the method by its name string, so renaming a Stop_ or Start_ method
            // breaks the call without a compile error.
            Invoke("Stop_Elbow_L", 1.45f);//1.45秒後にスタン解除
        }

        if (Elbow_R.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();

            Start_Elbow_R();
            Invoke("Stop_Elbow_R", 2.5f);//2.5秒後にスタン解除
        }

        if (Knee_L.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();

            Start_Knee_L();
            Invoke("Stop_Knee_L", 1.3f);//1.3秒後にスタン解除
        }

        if (Knee_R.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();

            Start_Knee_R();
            Invoke("Stop_Knee_R", 1.3f);//1.3秒後にスタン解除
        }

        if (Shoulder_L.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();

            Start_Shoulder_L();
            Invoke("Stop_Shoulder_L", 1.45f);//1.45秒後にスタン解除
        }

        if (Shoulder_R.GetComponent<Weak_Attack_Count>().count >= 10)
        {
            Stop_Attack();

            Start_Shoulder_R();
            Invoke("Stop_Shoulder_R", 2.5f);//2.5秒後にスタン解除
        }

        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        // If both parts are broken while the boss is mid-attack, the flags stay set and this test
        // repeats each frame until the animator reaches Boss_Idle.
        if (stateInfo.IsName("Boss_Idle") && elbow_left == true && elbow_right == true)//両方撃破だったら
        {
            step1 = true;

            Stop_Attack();

            elbow_left = elbow_right = false;//フラグを初期化しておく
            //何の攻撃やってたとしても攻撃やめてスタンさせる
            //スタンが終わったらステップ2用の攻撃が使用可能になる
            Invoke("Start_Stun", 2.0f);//2.0秒後にスタン開始
            // Stop_Stun at 10 s leaves an 8 s stun, and ApearStep1 at 14 s brings in the knees 4 s
            // after it ends.
            Invoke("Stop_Stun", 10.0f);//10.0秒後にスタン解除

            Invoke("ApearStep1", 14.0f);//スタン解除とずらす
        }

        stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName("Boss_Idle") && knee_left == true && knee_right == true)//両方撃破だったら
        {
            step2 = true;
            
            Stop_Attack();

            knee_left = knee_right =false;//フラグを初期化しておく
            //何の攻撃やってたとしても攻撃やめてスタンさせる
            //スタンが終わったら3段階目用の攻撃が使用可能になる
            Invoke("Start_Stun", 2.0f);//2.0秒後にスタン開始
            Invoke("Stop_Stun", 10.0f);//10.0秒後にスタン解除

            Invoke("ApearStep2", 14.0f);//スタン解除時にずらす
        }

        stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        // The shoulders schedule no Stop_Stun and no new weak points here.
        if (stateInfo.IsName("Boss_Idle") && 
            (shoulder_left == true && shoulder_right == true))
        {
            Stop_Attack();

            shoulder_left = shoulder_right = false;//フラグを初期化しておく
            Invoke("Start_Stun", 2.0f);//2.0秒後にスタン開始
        }
        
    }

    //全攻撃停止
    void Stop_Attack()
    {
        // Clears the four attack parameters; each per-part stun and each phase change calls this
        // first.
        anim.SetBool("is_Slam", false);
        anim.SetBool("is_Sweep", false);
        anim.SetBool("is_Punch", false);
        anim.SetBool("is_Throw", false);
    }

    //20231029 左肘スタン
    void Start_Elbow_L()
    {
        // The same steps repeat in each Start_ method: stop Boss_Attack, hide the part, set its
        // animator bool while clearing the opposite side's, and force the stun state.
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す

        Elbow_L.SetActive(false);//2023.11.10 エネルギー体隠す

        anim.SetBool("Elbow_L", true);//左肘スタン開始
        anim.SetBool("Elbow_R", false);
        // Play switches layer 0 to the state at once instead of waiting for a transition.
        anim.Play("Elbow_L");//スタンアニメーションのスタート

        // The count is zeroed while the part is hidden, so a part that reappears starts from no
        // hits.
        Elbow_L.GetComponent<Weak_Attack_Count>().count = 0;
        elbow_left = true;
    }
    void Stop_Elbow_L()
    {
        // Only the animator bool and isAttack are restored; the part stays hidden.
        anim.SetBool("Elbow_L", false);//左肘スタン終了

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
    }

    //右肘スタン
    void Start_Elbow_R()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す

        Elbow_R.SetActive(false);//2023.11.10 エネルギー体隠す

        anim.SetBool("Elbow_R", true);//右肘スタン開始
        anim.SetBool("Elbow_L", false);
        anim.Play("Elbow_R");//スタンアニメーションのスタート

        Elbow_R.GetComponent<Weak_Attack_Count>().count = 0;
        elbow_right = true;
    }
    void Stop_Elbow_R()
    {
        anim.SetBool("Elbow_R", false);//右肘スタン終了

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
    }

    //左足スタン
    void Start_Knee_L()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す

        Knee_L.SetActive(false);//2023.11.10 エネルギー体隠す

        anim.SetBool("Knee_L", true);//左足スタン開始
        anim.SetBool("Knee_R", false);
        anim.Play("Knee_L");//スタンアニメーションのスタート

        Knee_L.GetComponent<Weak_Attack_Count>().count = 0;
        knee_left = true;
    }
    void Stop_Knee_L()
    {
        anim.SetBool("Knee_L", false);//左足スタン終了

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
    }

    //右足スタン
    void Start_Knee_R()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す

        Knee_R.SetActive(false);//2023.11.10 エネルギー体隠す

        anim.SetBool("Knee_R", true);//右足スタン開始
        anim.SetBool("Knee_L", false);
        anim.Play("Knee_R");//スタンアニメーションのスタート

        Knee_R.GetComponent<Weak_Attack_Count>().count = 0;
        knee_right = true;
    }
    void Stop_Knee_R()
    {
        anim.SetBool("Knee_R", false);//右足スタン終了

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
    }

    //左手スタン
    void Start_Shoulder_L()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す

        Shoulder_L.SetActive(false);//2023.11.10 エネルギー体隠す

        anim.SetBool("Shoulder_L", true);//左手スタン開始
        anim.SetBool("Shoulder_R", false);
        anim.Play("Shoulder_L");//スタンアニメーションのスタート

        Shoulder_L.GetComponent<Weak_Attack_Count>().count = 0;
        shoulder_left = true;
    }
    void Stop_Shoulder_L()
    {
        anim.SetBool("Shoulder_L", false);//左手スタン終了

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
    }

    //右手スタン
    void Start_Shoulder_R()
    {
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す

        Shoulder_R.SetActive(false);//2023.11.10 エネルギー体隠す

        anim.SetBool("Shoulder_R", true);//右手スタン開始
        anim.SetBool("Shoulder_L", false);
        anim.Play("Shoulder_R");//スタンアニメーションのスタート

        Shoulder_R.GetComponent<Weak_Attack_Count>().count = 0;
        shoulder_right = true;
    }
    void Stop_Shoulder_R()
    {
        anim.SetBool("Shoulder_R", false);//右手スタン終了

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
    }

    //2023.11.11 フェーズ移行時に足のエネルギー体を出現させる
    void ApearStep1()
    {
        Knee_L.SetActive(true);
        Knee_R.SetActive(true);

        WeakSet = true;
    }

    //2023.11.11 フェーズ移行時に手のエネルギー体を出現させる
    void ApearStep2()
    {
        Shoulder_L.SetActive(true);
        Shoulder_R.SetActive(true);

        WeakSet = true;
    }

    //ステップ移行時に行うスタン関数
    void Start_Stun()
    {
        anim.SetBool("is_Stun", true);
        Chest.GetComponent<Boss_Attack>().isAttack = false;//攻撃中は他の攻撃可能フラグを折る
        Chest.GetComponent<Boss_Attack>().lapseTime = 0;//アニメーションのスタートを合わせるためにタイマーの値を0に戻す
        // Disabling Boss_Look stops its Update, and so its turning toward the player, for the
        // whole stun; Stop_Stun re-enables it.
        Boss.GetComponent<Boss_Look>().enabled = false;
    }
    void Stop_Stun()
    {
        // is_Stun is also read by Boss_Look to hold its facing.
        anim.SetBool("is_Stun", false);

        Chest.GetComponent<Boss_Attack>().isAttack = true;//攻撃できるように戻す
        Boss.GetComponent<Boss_Look>().enabled = true;
    }
}
