using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

/// <summary>
/// Weak joint with 10 hit points; each bullet entering its trigger removes hit points and the
/// slider shows the remaining fraction.
/// </summary>
public class Weak_Point_R : MonoBehaviour
{
    public Animator anim;
    private int maxHp = 10;
    private int currentHp;
    public Slider slider;
    public int hit;

    // Start is called before the first frame update
    void Start()
    {
        hit = 1;
        slider.value=1;
        currentHp = maxHp;
        Debug.Log("Start currentHp : "+currentHp);
    }

    // Update is called once per frame
    void Update()
    {
        // Checks for zero or below, so hits that step past zero still break the joint.
        if (currentHp <= 0)
        {
            GetComponent<CinemachineImpulseSource>().GenerateImpulse();
            anim.SetBool("Break_R", true);
            this.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bullet"))
        {
            currentHp = currentHp - hit;
            // The 1f forces float division; with integers 7/10 would give 0 instead of 0.7.
            slider.value = 1f*currentHp/maxHp;
            Destroy(other.gameObject);
        }
    }
}
