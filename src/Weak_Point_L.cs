/*
 * Tracks one weak point's HP against bullets. Each object tagged Bullet that enters the trigger
 * removes `hit` HP, updates the slider and is destroyed. Once HP is 0 or less, the next Update
 * fires a Cinemachine impulse, sets Break_L on the animator and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class Weak_Point_L : MonoBehaviour
{
    public Animator anim;
    private int maxHp = 10;
    private int currentHp;
    public Slider slider;
    public int hit;
    void Start()
    {
        hit = 1;
        slider.value = 1.0f;
        currentHp = maxHp;
    }

    // Update is called once per frame
    void Update()
    {
        //HPが0になると壊れた状態になる
        if (currentHp <= 0)
        {
            GetComponent<CinemachineImpulseSource>().GenerateImpulse(); //ImpulseSourceがアタッチされていたら
            anim.SetBool("Break_L", true);
            Destroy(this.gameObject);
        }
    }

    //弾丸が当たるとHPを減らす処理
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bullet"))
        {
            // With hit 1, ten bullets take maxHp 10 to 0 and the slider to 0.
            currentHp -= hit;
            slider.value = (float)currentHp / maxHp;
            Destroy(other.gameObject);
        }
    }
}
