/*
 * Runs the game's start, clear, death and quit flow from each frame's state. Holding the start
 * button or Return sets isStart and plays the BGM once. The player's move and shot scripts are
 * then switched on or off to match, and a boss clear or player death switches them off again.
 * Holding joystick buttons 8 and 9 together stops the BGM and loads the Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CriWare;
using CriWare.Assets;

/// <summary>
/// ゲームの進行を管理
/// </summary>
public class System_GameManger : MonoBehaviour
{
    /// <summary>
    /// プレイヤー
    /// </summary>
    [SerializeField]
    private GameObject player;

    [SerializeField]
    private Control_PlayerHit hit;

    [SerializeField]
    private BossHp bosshp;

    /// <summary>
    /// text
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text start;

    [SerializeField]
    private UnityEngine.UI.Text clear;

    [SerializeField]
    private UnityEngine.UI.Text death;

    /// <summary>
    /// ゲームの開始ができるかどうか
    /// </summary>
    public bool isStart;

    /// <summary>
    /// BGMの音量
    /// </summary>
    [SerializeField, Range(0.0f,1.0f)]
    private float bgmVolume = 1.0f;

    [SerializeField]
    private CriAtomCueReference bgmCue;

    private CriAtomExPlayer bgmPlayer;
    private bool hasPlayedBgm;
    /// <summary>
    /// ゲーム開始前に最初に呼ばれる
    /// </summary>
    private void Start()
    {
        start.enabled = true;
        clear.enabled = false;
        death.enabled = false;
        // The player is looked up by name here, which replaces any object assigned in the
        // Inspector.
        player = GameObject.Find("Player");
        bgmPlayer = new CriAtomExPlayer();
    }

    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    private void Update()
    {
        bgmPlayer.SetVolume(bgmVolume);
        if (Input.GetKey(KeyCode.JoystickButton7) || Input.GetKey(KeyCode.Return))
        {
            isStart = true;
            start.enabled = false;
            // hasPlayedBgm lets the cue start only on the first frame the key is held. Later
            // frames only keep isStart set.
            if (hasPlayedBgm == false)
            {
                bgmPlayer.Stop();
                bgmPlayer.SetCue(bgmCue.AcbAsset.Handle, bgmCue.CueId);
                bgmPlayer.SetVolume(bgmVolume);
                bgmPlayer.Start();
                hasPlayedBgm = true;
            }
        }
        //必要なスクリプトの開始関数を呼ぶ
        if (isStart == false)
            FalseScripts();
        else TrueScripts();
        // The clear and death checks run after the enable step, so on any frame where either
        // holds, the player scripts end up disabled.
        if (bosshp.isClear == true)
        {
            isStart = false;
            clear.enabled = true;
            FalseScripts();
        }
        // Death does not clear isStart, so each frame TrueScripts runs first and FalseScripts then
        // turns the scripts off again.
        if (hit.isDeath == true)
        {
            death.enabled = true;
            FalseScripts();
            bgmPlayer.Stop();
        }
        if (Input.GetKey(KeyCode.JoystickButton8) && Input.GetKey(KeyCode.JoystickButton9))
        {
            bgmPlayer.Stop();
            SceneManager.LoadScene("Title");
        }
    }

    /// <summary>
    /// 使用したゲームオブジェクトにあるスクリプトを起動しない
    /// </summary>
    void FalseScripts()
    {
        player.GetComponent<Control_PlayerMove>().enabled = false;
        player.GetComponent<Control_PlayerShot>().enabled = false;
    }

    /// <summary>
    /// 使用したゲームオブジェクトにあるスクリプトを起動する
    /// </summary>
    void TrueScripts()
    {
        player.GetComponent<Control_PlayerMove>().enabled = true;
        player.GetComponent<Control_PlayerShot>().enabled = true;
    }
}
