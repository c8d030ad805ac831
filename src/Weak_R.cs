/*
 * Right-side version of the weak-point display. Elbow, Knee and Shoulder are checked in that
 * order, and the first active one fills the label and the shared slider. Health is (maxHP - count)
 * / maxHP from that object's Weak_Attack_Count, and the text goes blank when none are active.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Weak_R : MonoBehaviour
{
    [Header("名前の最後にに「R」がつく弱点オブジェクト")]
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
            text.text = "Elbow_R:";
            // For example, count 4 gives (10 - 4) / 10 = 0.6.
            weakHP.value = (float)(maxHP - Elbow.GetComponent<Weak_Attack_Count>().count) / maxHP;
        }
        else if (Knee.activeInHierarchy)
        {
            if (knee)
            {
                weakHP.value = 1.0f;
                knee = false;
            }
            // Overwritten a few lines later by the computed value, so the slider ends each frame
            // at the health ratio.
            weakHP.value = 1.0f;
            text.text = "Knee_R:";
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
            text.text = "Shoulder_R:";
            // Shoulder is shown only while neither Elbow nor Knee is active; for example, count 10
            // gives 0.
            weakHP.value = (float)(maxHP - Shoulder.GetComponent<Weak_Attack_Count>().count) / maxHP;
        }
        else
        {
            text.text = "";
        }

    }
}
