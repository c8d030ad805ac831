/*
 * Shows one left-side weak point at a time on a shared label and slider. It takes Elbow, Knee and
 * Shoulder in that order and uses the first one active in the hierarchy. Health is (maxHP - count)
 * / maxHP, read from that object's Weak_Attack_Count. The text is cleared when none are active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Weak_L : MonoBehaviour
{
    [Header("名前の最後にに「L」がつく弱点オブジェクト")]
    [SerializeField]
    private GameObject Elbow;
    [SerializeField]
    private GameObject Knee;
    [SerializeField]
    private GameObject Shoulder;
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private Slider weakHP;
    //各オブジェクトの最初のスライダーのValueが1から始まるよう制限する
    bool elbow;
    bool knee;
    bool shoulder;
    //可視化用getComponentで弱点などの数値参照
    int maxHP = 10;
    // Start is called before the first frame update
    void Start()
    {
        weakHP.value = 1.0f;
        elbow = knee = shoulder = true;
    }

    // Update is called once per frame
    void Update()
    {
        //各弱点の名前、値を表示
        if (Elbow.activeInHierarchy)
        {
            if (elbow)
            {
                weakHP.value = 1.0f;
                elbow = false;
            }
            text.text = "Elbow_L:";
            // For example, count 3 gives (10 - 3) / 10 = 0.7, and count 10 gives 0.
            weakHP.value = (float)(maxHP - Elbow.GetComponent<Weak_Attack_Count>().count) / maxHP;
        }
        else if (Knee.activeInHierarchy)
        {
            if (knee)
            {
                weakHP.value = 1.0f;
                knee = false;
            }
            // The slider is set to 1 on every Knee frame and then overwritten two lines later, so
            // only the computed value remains.
            weakHP.value = 1.0f;
            text.text = "Knee_L:";
            weakHP.value = (float)(maxHP - Knee.GetComponent<Weak_Attack_Count>().count) / maxHP;
        }
        else if (Shoulder.activeInHierarchy)
        {
            if (shoulder)
            {
                weakHP.value = 1.0f;
                shoulder = false;
            }
            weakHP.value = 1.0f;
            text.text = "Shoulder_L:";
            // Same formula as for Elbow; for example, count 5 gives 0.5.
            weakHP.value = (float)(maxHP - Shoulder.GetComponent<Weak_Attack_Count>().count) / maxHP;
        }
        else
        {
            text.text = "";
        }
    }
}
