/*
 * Runs a title menu. The start button fades a full-screen image to black and then loads the Main
 * scene, an options panel slides in and out by 1000 units, and the exit button quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CriWare;
using CriWare.Assets;

public class cri : MonoBehaviour
{
    public Image bo;
    Color color;
    public SceneManager SM;
    [SerializeField] CriAtomCueReference startCueReference;
    CriAtomCueReference cueReference;
    CriAtomExPlayer atomExPlayer;
    public Button firstButton;
    public RectTransform option;
    void Start()
    {
        bo.color = new Color(0,0,0,0);
        color = bo.color;
        // Selecting a button at start lets a gamepad or keys move through the menu.
        EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
        atomExPlayer = new CriAtomExPlayer();
    }

    // Update is called once per frame
    void Update()
    {
        // The panel counts as open only at exactly x = 0; if it starts at 1000, the ±1000 steps
        // land on 0 again.
        if (option.anchoredPosition.x == 0)
        {
            if (Input.GetKey(KeyCode.JoystickButton1)||Input.GetKey(KeyCode.Escape))
            {
                option.anchoredPosition += new Vector2(1000, 0);
                
            }
        }
    }

    public void OnStartButtonPressed()
    {
        StartCoroutine("ChangeScene");
    }

    public void OnOptionsButtonPressed()
    {
        if (option.anchoredPosition.x > 0)
        {
            option.anchoredPosition += new Vector2(-1000, 0);
        }
    }

    public void OnExitButtonPressed()
    {
        Application.Quit();
    }

    IEnumerator ChangeScene()
    {
        // Eleven steps raise alpha from 0 to 1.0 in tenths, 0.15 s apart, so the fade lasts about
        // 1.65 s before the scene loads.
        for (int i = 0; i <= 10; i++)
        {
            color.a = i*0.1f;
            bo.color = color; 
            yield return new WaitForSeconds(0.15f);
        }
        SceneManager.LoadScene("Main");
    }
}
