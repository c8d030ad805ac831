/*
 * Gates the player's flight and the follow camera on game state. They stay disabled until the
 * Joycon's SHOULDER_2 button is pressed, which hides the start text and starts the BGM cue once. A
 * boss clear or a player death shows its text and disables them again. Holding SL and SR together
 * stops the music and loads the Title scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CriWare;
using UnityEngine.SceneManagement;

public class GameManager_sound : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private Text start;
    [SerializeField] private Text clear;
    [SerializeField] private Text death;
    [SerializeField] private Control_PlayerHit hit;
    [SerializeField] private BossHp bosshp;

    private List<Joycon> joycons;
    public int jc_ind;

    //cri
    [SerializeField] private CriWare.Assets.CriAtomCueReference bgmCue;
    private CriAtomExPlayer bgmPlayer;

    private bool hasPlayedBgm;
    public bool isStart;

    // Start is called before the first frame update
    void Start()
    {
        start.enabled = true;
        clear.enabled = false;
        death.enabled = false;
        player = GameObject.Find("Player");
        joycons = JoyconManager.Instance.j;
        //cri
        bgmPlayer = new CriWare.CriAtomExPlayer();
    }

    // Update is called once per frame
    void Update()
    {
        Joycon joycon = joycons[jc_ind];

        if (joycon.GetButton(Joycon.Button.SHOULDER_2) == true)
        {
            isStart = true;
            start.enabled = false;

            if(hasPlayedBgm == false)
            {
                bgmPlayer.Stop();
                bgmPlayer.SetCue(bgmCue.AcbAsset.Handle, bgmCue.CueId);
                bgmPlayer.Start();
                hasPlayedBgm = true;
            }
        }

        // Enabling or disabling runs every frame, and the clear and death checks come after it, so
        // they win within the same frame.
        if (isStart == false)
        {
            FalseScripts();
        }

        else
        {
            TrueScripts();
        }

        // A later SHOULDER_2 press sets isStart again, but this check still runs after
        // TrueScripts, so the controls end each frame disabled.
        if (bosshp.isClear == true)
        {
            isStart = false;
            clear.enabled = true;
            FalseScripts();
        }

        // isStart stays true here, so each frame TrueScripts re-enables the controls and this
        // block disables them again.
        if (hit.isDeath == true)
        {
            death.enabled = true;
            FalseScripts();
        }

        if(joycon.GetButton(Joycon.Button.SL) == true && joycon.GetButton(Joycon.Button.SR) == true)
        {
            hasPlayedBgm = false;
            bgmPlayer.Stop();
            SceneManager.LoadScene("Title");
        }
    }

    void FalseScripts()
    {
        player.GetComponent<JoyconFlight>().enabled = false;
        Camera.main.GetComponent<FollowCamera>().enabled = false;
    }

    void TrueScripts()
    { 
        player.GetComponent<JoyconFlight>().enabled = true; 
        Camera.main.GetComponent<FollowCamera>().enabled = true;
    }
}
