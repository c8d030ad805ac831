using CriWare;
using CriWare.Assets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logs when something tagged "AttackArea" enters its trigger.
/// </summary>
public class BeamCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "AttackArea")
        {
            Debug.Log("a");
        }
    }
}
