using UnityEngine;

public class BossHit : MonoBehaviour
{
    public int hit;

    //プレイヤーの弾の判定
    void Start()
    {
        hit = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bullet")
        {
            Destroy(other.gameObject);
            // BossHp adds up these running totals from all hitboxes every frame.
            hit += 5;
        }
    }
}
