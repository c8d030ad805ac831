/*
 * Recomputes the boss's HP from scratch every frame. It sums the hit counters of every
 * "Enemy"-tagged object, each given a trigger BoxCollider at Start, and adds 500 for each of the
 * six weak points whose count has reached 10. That total is subtracted from maxHP, the ratio is
 * shown on the slider, and isClear is set once HP is at or below zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHp : MonoBehaviour
{
    [SerializeField, ImageHeader("Assets/Dalsalix/Material/Image/Collider.png", 200)] public string memo;

    [Header("確認用で表示してるだけです")]
    //ボスのコライダー確認
    public GameObject[] hitbox;

    [Header("")]
    [Header("それぞれの弱点部位のオブジェクトを入れる")]
    //ボスの弱点部位
    [SerializeField] private GameObject Elbow_L;
    [SerializeField] private GameObject Elbow_R;
    [SerializeField] private GameObject Knee_L;
    [SerializeField] private GameObject Knee_R;
    [SerializeField] private GameObject Shoulder_L;
    [SerializeField] private GameObject Shoulder_R;
    public GameObject[] weak = new GameObject[6];

    [Header("ボスのHPの値")]
    public int maxHP = 10000;           //ボスのHP
    [SerializeField] private Slider BossHP;

    private int enemyLength;
    private int weakLength;
    private int dmg;                    //受けたダメージ
    public int currentHP;              //ボスの現在のHP
    /// <summary>
    /// weakmax latches, so once a weak point has counted 10 its 500 keeps being added even if its
    /// count later falls.
    /// </summary>
    private bool[] weakmax;

    public bool isClear;        //クリア


    void Start()
    {
        hitbox = GameObject.FindGameObjectsWithTag("Enemy");

        enemyLength = hitbox.Length;

        for (int i = 0; i < enemyLength; i++)
        {
            hitbox[i].AddComponent<BoxCollider>().isTrigger = true;
        }

        weak = new GameObject[] { Elbow_L, Elbow_R, Knee_L, Knee_R, Shoulder_L, Shoulder_R };

        weakLength = weak.Length;

        weakmax = new bool[weakLength];

        for (int i = 0; i < weakLength; i++)
        {
            weakmax[i] = false;
        }

        BossHP.value = 1;

        currentHP = maxHP;
    }

    // Update is called once per frame
    void Update()
    {

        dmg = 0;

        // HP is rebuilt from maxHP each frame, so dmg is the running total of all counters, not a
        // per-frame amount. Example: hits totalling 40 plus one latched weak point give 10000 -
        // 540 = 9460, shown as 0.946 on the slider.
        currentHP = maxHP;


        for (int i = 0; i < enemyLength; i++)
        {
            dmg += hitbox[i].GetComponent<BossHit>().hit;
        }

        for (int i = 0; i < weakLength; i++)
        {
            if (weak[i].GetComponent<Weak_Attack_Count>().count >= 10)
            {
                weakmax[i] = true;
            }

            if (weakmax[i])
            {
                dmg += 500;
            }
        }

        currentHP -= dmg;


        BossHP.value = (float)currentHP / maxHP;

        // An HP of exactly 0 clears too.
        if (currentHP <= 0)
        {
            isClear = true;
        }

    }
}
