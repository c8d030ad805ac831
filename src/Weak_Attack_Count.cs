/*
 * Counts hits on one weak point. Each Bullet-tagged contact plays the hit cue, destroys the
 * bullet, lowers the green of the tint by decrease and adds one to count, which Weak checks
 * against 10.
 */
using CriWare;
using CriWare.Assets;
using UnityEngine;

public class Weak_Attack_Count : MonoBehaviour
{
    public float decrease;//破壊度
    public int count;//HP

    MeshRenderer LColor;

    Color StartColor;
    [Header("")]
    [Header("メモとして活用して")] [SerializeField][TextArea(5, 10)] public string memo;

    [SerializeField] CriAtomCueReference hitCueReference;//エネルギー体攻撃ヒット音の再生
    [SerializeField] CriAtomCueReference breakCueReference;//エネルギー体破壊音の再生

    CriAtomExPlayer atomExPlayer;//AdxExPlayerオブジェクト

    // Start is called before the first frame update
    public void Start()
    {
        StartColor = new Color(0.9f, 0.9f, 0.2f, 1.0f);
        LColor = GetComponent<MeshRenderer>();
        // Accessing material gives this renderer its own copy, so the tint changes only this weak
        // point.
        LColor.material.SetColor("_Color", StartColor);
        // This overrides any inspector value. From green 0.9, ten hits at 0.09 bring it to about
        // 0, in step with that threshold.
        decrease = 0.09f;

        atomExPlayer = new CriAtomExPlayer();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Bullet")//プレイヤーの攻撃と接触したら
        {
            //エネルギー体攻撃ヒット音の再生
            if (atomExPlayer != null && hitCueReference.AcbAsset != null)
            {
                atomExPlayer.Stop();//再生中の音楽を止めてから再生

                atomExPlayer.SetCue(hitCueReference.AcbAsset.Handle, hitCueReference.CueId);
                atomExPlayer.Start();
            }

            Destroy(other.gameObject);
            StartColor.g -= (decrease);
            LColor.material.SetColor("_Color", StartColor);
            count += 1;
        }
    }
}
