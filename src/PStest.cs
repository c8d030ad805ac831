using UnityEngine;
using CriWare;
using CriWare.Assets;

public class PStest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // 押されたボタンの番号を出力
        for (int i = 0; i < 20; i++)
        {
            // Logs buttons 0 to 19, relying on JoystickButton0 to JoystickButton19 being
            // consecutive KeyCode values.
            if (Input.GetKeyDown(KeyCode.JoystickButton0 + i))
            {
                Debug.Log("押されたボタン番号: " + i);
            }
        }
    }
}
