using UnityEngine;
using UnityEngine.UI;
using CriWare;
using CriWare.Assets;

public class PlayerHP : MonoBehaviour
{
    public bool isDeath;                    //操作不能にするために使用

    public Slider HP;                       //スライダーコンポーネント参照

    public int currenHP;                    //プレイヤーの体力
    // Start is called before the first frame update
    void Start()
    {
        isDeath = false;
        currenHP = 100;
    }

    // Update is called once per frame
    void Update()
    {
        HP.value = currenHP;                //プレイヤーのHP分スライダーを減らす

        // Death is flagged at 0 or below, so hits that skip past 0 between frames still count.
        if (currenHP <= 0)                  //プレイヤーが死亡したら
        {
            isDeath = true;
        }
    }


    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "AttackArea")
        {
            // Each hit costs 10, so ten hits empty the bar from 100.
            currenHP -= 10;
        }
        if (other.gameObject.name == "bill")
        {
            currenHP -= 10;
        }
    }
}
