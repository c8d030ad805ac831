/*
 * Counts bullet hits on a weak-point collider. Each trigger entry by an object tagged Bullet plays
 * the hit cue if one is assigned, destroys the bullet and increments count. It also lowers the
 * green channel of the material color by decrease, moving it from yellow toward red.
 */
using UnityEngine;
using CriWare;

public class Weak_Attack_Count_sound : MonoBehaviour
{
    //当たりの分母固定
    public float decrease;

    //当たりの分子
    public int count;

    private MeshRenderer LColor;

    private Color StartColor;
    //cri
    [SerializeField] private CriWare.Assets.CriAtomCueReference hitCueReference;

    private CriAtomExPlayer atomExPlayer;

    // Start is called before the first frame update
    public void Start()
    {
        StartColor = new Color(0.9f, 0.9f, 0.2f, 1f);
        LColor = GetComponent<MeshRenderer>();
        LColor.material.SetColor("_Color", StartColor);
        // This overrides any Inspector value; ten hits take green from 0.9 to about 0.
        this.decrease = 0.09f;
        atomExPlayer = new CriWare.CriAtomExPlayer();
    }

    public void OnTriggerEnter(Collider other)
    {
        //弾が当たっているとき
        if (other.gameObject.tag == "Bullet")
        {
            //cri
            if(atomExPlayer != null && hitCueReference.AcbAsset != null)
            {
                atomExPlayer.Stop();
                atomExPlayer.SetCue(hitCueReference.AcbAsset.Handle, hitCueReference.CueId);
                atomExPlayer.Start();
            }
            Destroy(other.gameObject);
            this.StartColor.g -= this.decrease;
            LColor.material.SetColor("_Color", StartColor);
            this.count++;
        }
    }
}
