/*
 * Turns the boss toward the player on the level plane each frame. The turning freezes while the
 * beam attack runs, while the chest animator reports a stun, or while the player is within
 * Stop_Look_Distance. When none of these holds any longer, Update starts the BossLook coroutine
 * once. The coroutine eases the facing from where it stopped toward the player over LookDuration
 * seconds, and then direct tracking resumes. The stop, look and time fields are shared between
 * Update and the coroutine.
 */
using System.Collections;
using UnityEngine;

public class Boss_Look : MonoBehaviour
{
    Transform BossTransform;
    Transform TargetTransform;

    [SerializeField][Header("ここにプレイヤーのオブジェクトを入れる")]GameObject target;
    [SerializeField] [Header("ここにプレイヤーのオブジェクトを入れる")] GameObject chest;

    Animator anim;

    [Header("再生中に変更しても反映されない")]
    [Header("プレイヤーを見るのをやめる距離")]
    public float Stop_Look_Distance;//プレイヤーを見るのをやめる距離
    float SLDistance;//プレイヤーと自身の距離

    [Header("ボスがプレイヤーにふり向くまでの時間")]
    public float LookDuration;
    public float time;

    bool stop;//向き固定フラグ
    bool look;//向き変更フラグ
    [Header("")][SerializeField] GameObject beam;//ビームオブジェクトの取得

    Vector3 pos;//正面の位置
    Vector3 currentPos;//現在攻撃の正面の座標
    Vector3 targetPos;//プレイヤーの座標
    [Header("メモとして活用して")] [SerializeField][TextArea(5, 10)] public string memo;

    // Start is called before the first frame update
    void Start()
    {
        BossTransform = transform;
        TargetTransform = target.transform;//プレイヤーのTransform取得
        anim = chest.GetComponent<Animator>();
        stop = false;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 bossPos = BossTransform.position;
        targetPos = new Vector3(TargetTransform.position.x, BossTransform.position.y, TargetTransform.position.z);

        // Both take the boss's height, so the player's height never changes the distance or the boss's pitch.
        SLDistance = (bossPos - targetPos).magnitude;

        if (beam.GetComponent<Boss_Beam>().beam == true ||//攻撃フラグが有効だったら
            anim.GetBool("is_Stun") == true ||
            SLDistance <= Stop_Look_Distance)//プレイヤーとの距離が指定値よりも短かったら
        {
            stop = true;//プレイヤーを見るのをやめる
            // Arms one turn-back for when the freeze ends; the else branch below starts it and
            // clears the flag in the same frame, so only one coroutine begins.
            look = true;
        }
        else if (look == true)
        {
            currentPos = transform.forward;
            StartCoroutine(BossLook(currentPos));
            look = false;
        }

        if (stop == false)//プレイヤーを見る
        {
            BossTransform.LookAt(targetPos);
            time = 0.0f;
        }
    }
    IEnumerator BossLook(Vector3 currentPos)
    {
        // time runs from 0 to just past 1. With LookDuration 2 at 60 fps each frame adds about
        // 0.0083, so the turn takes about 120 frames. targetPos is refreshed by Update, so a
        // moving player is followed.
        while (LookDuration * time <= LookDuration)
        {
            time += Time.deltaTime / LookDuration;
            Vector3 pos = Vector3.Slerp(currentPos, targetPos - transform.position, time);
            transform.LookAt(transform.position + pos);
            yield return null;
        }
        look = false;
        stop = false;
    }
}
