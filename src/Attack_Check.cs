/*
 * Drives the Animator on the object named "Chest" from the keyboard. F, G, H and J each set one
 * attack bool, and a delayed Invoke of the matching method clears it again.
 */
using UnityEngine;

public class Attack_Check : MonoBehaviour
{
    private GameObject Boss;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        Boss = GameObject.Find("Chest");
        anim = Boss.GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            anim.SetBool("is_Slam", true);
            // Invoke delays run on scaled time. Pressing F again within 4.5 s schedules a second
            // Slam, so the bool is cleared 4.5 s after the first press.
            Invoke("Slam", 4.5f);
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            anim.SetBool("is_Sweep", true);
            Invoke("Sweep", 3);
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            anim.SetBool("is_Punch", true);
            Invoke("Punch", 3);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            anim.SetBool("is_Throw", true);
            Invoke("Throw", 2.75f);
        }
    }

    void Slam()
    {
        anim.SetBool("is_Slam", false);
    }

    void Sweep()
    {
        anim.SetBool("is_Sweep", false);
    }

    void Punch()
    {
        anim.SetBool("is_Punch", false);
    }
    void Throw()
    {
        anim.SetBool("is_Throw", false);
    }
}
