/*
 * Drives a title menu. It plays a cursor sound whenever the UI selection moves to a new object. It
 * slides an options panel in and out by 1000 units on its x anchor. On start it fades a full image
 * to black before loading the Main scene. All cues go through the one CriAtomExPlayer made in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using CriWare;
using CriWare.Assets;
using System.Collections.Generic;
/// <summary>
/// シーンの処理をする
/// </summary>
public class System_SceneManager : MonoBehaviour
{
    /// <summary>
    /// 画像
    /// </summary>
    public Image bo;

    /// <summary>
    /// 透明度
    /// </summary>
    private Color color;

    /// <summary>
    /// シーンマネージャー
    /// </summary>
    public SceneManager SM;

    /// <summary>
    /// ボタン
    /// </summary>
    public Button firstButton;

    /// <summary>
    /// オプションの画面
    /// </summary>
    public RectTransform option;

    /// <summary>
    /// 遷移するときのSE
    /// </summary>
    [SerializeField]
    private CriAtomCueReference startCueReference;

    /// <summary>
    /// カーソルが動いたとき
    /// </summary>
    [SerializeField]
    private CriAtomCueReference cursorCueRecference;
    /// <summary>
    /// 前の選択したもの
    /// </summary>
   private GameObject lastSelectedGameObject;


  [SerializeField]
  private CriAtomCueReference cueReference;

    private CriAtomExPlayer atomExPlayer;
    /// <summary>
    ///最初に呼ぶ
    /// </summary>
    void Start()
    {
        bo.color = new Color(0, 0, 0, 0);
        // ChangeScene raises the alpha of this cached colour, so the fade begins from transparent
        // black.
        color = bo.color;
        EventSystem.current.SetSelectedGameObject(firstButton.gameObject);

        lastSelectedGameObject=firstButton.gameObject;

        atomExPlayer=new CriAtomExPlayer();
    }

    /// <summary>
    /// 毎フレーム　処理をする
    /// </summary>
    void Update()
    {
        GameObject currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        if (currentSelectedGameObject != null)
        {
            // Frames with nothing selected are skipped and lastSelectedGameObject is kept, so
            // losing and then regaining the same selection makes no sound.
            if(currentSelectedGameObject != lastSelectedGameObject)
            {
                atomExPlayer.SetCue(cursorCueRecference.AcbAsset.Handle,cursorCueRecference.CueId);
                atomExPlayer.Start();
                lastSelectedGameObject = currentSelectedGameObject;
            }
        }
        //画面が移動した　時に　バックとエスケープで戻る
        if (option.anchoredPosition.x == 0)
        {
            //プレイヤーがバックやエスケープを押したら　戻る
            if (Input.GetKey(KeyCode.JoystickButton1) || Input.GetKey(KeyCode.Escape))
            {
                //画面移動
                option.anchoredPosition += new Vector2(1000,0);
            }

        }
    }
    /// <summary>
    /// スタートボタンを押した時にシーン遷移を実行する
    /// </summary>
    public void OnStartButtonPressed()
    {
        // The coroutine runs up to its first wait at once, so the alpha-0 step is set before the
        // start cue plays.
        StartCoroutine("ChangeScene");
        atomExPlayer.SetCue(startCueReference.AcbAsset.Handle,startCueReference.CueId);
        atomExPlayer.Start();
    }

    /// <summary>
    /// オプションボタンを押した時に遷移する
    /// </summary>
    public void OnOptionsButtonPressed()
    {
        // The panel counts as shown at an x of exactly 0 and as hidden above 0. From 1000 this
        // moves it to 0, and back or Escape in Update adds 1000 again. Because that move leaves x
        // at 1000, a held key moves it only once.
        if (option.anchoredPosition.x > 0)
        {
            option.anchoredPosition += new Vector2(-1000, 0);
        }
    }

    /// <summary>
    /// オプションボタンをカーソルした時に声がでる
    /// </summary>
    public void OnOptionButtonSelected()
    {
        // The cue sheet is loaded on the spot so that its handle is in place before SetCue.
        cueReference.AcbAsset.LoadImmediate();
        atomExPlayer.SetCue(cueReference.AcbAsset.Handle, cueReference.CueId);
        atomExPlayer.Start();
    }

    /// <summary>
    /// 終了ボタンを押した時にゲームを終了する
    /// </summary>
    public void OnExitButtonPressed()
    {
        Application.Quit();
    }

    /// <summary>
    /// コルーチンを使ってシーンの画像を変化　さらにシーン遷移
    /// </summary>
    /// <returns></returns>
    IEnumerator ChangeScene()
    {
        // Eleven steps set alpha to 0, 0.1 and so on up to 1.0, each followed by a 0.15 s wait, so
        // Main loads after about 1.65 s at full black.
        for (int i = 0; i <= 10; i++)
        {
            color.a = i * 0.1f;

            bo.color = color;

            yield return new WaitForSeconds(0.15f);
        }

        SceneManager.LoadScene("Main");
    }

    }
