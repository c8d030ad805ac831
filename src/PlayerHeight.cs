/*
 * Drives an altimeter and a low-altitude warning from the player's Y position. The CharaHeight
 * slider shows Y / MaxHeight, and a second slider marks DangerHeight. At or below DangerHeight it
 * loops part of the alarm clip, pulses the handle colour and sets danger; above it, all of this
 * resets. The first time Y reaches 15 or below during a dive, it fades the panel out and back in
 * and disables the boss's Boss_Attack component. The under flag stops this from repeating until
 * the player climbs back above DangerHeight.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHeight : MonoBehaviour
{
    [Header("CharaHeightのスライダー")]
    [SerializeField]
    private Slider Height;
    [Header("Heightのスライダー")]
    [SerializeField]
    private Slider DangerPos;
    [Header("CharaHeightのHandle")]
    [SerializeField]
    private Image Image;
    [Header("フェードさせるパネル")]
    [SerializeField]
    private Image fadePanel;
    [Header("プレイヤー")]
    [SerializeField]
    private GameObject Player;
    [Header("ボスのChest")]
    [SerializeField]
    private GameObject Boss;
    [Header("高度計で表示する最大高度")]
    public int MaxHeight = 500;
    //危険を知らせる高度
    [Header("危険を知らせる高度")]
    public int DangerHeight = 50;
    //音
    [Header("危険高度時のアラーム音")]
    public AudioClip cation;
    AudioSource audioSource;     //プレイヤーのオーディオソース
    //CharaHeightの方の表示変更用
    float DangerColor;
    //フェードする速さを調整
    [Header("フェードアウトするまでの時間")]
    public float fadeDuration = 1f; // フェードアウトにかかる時間
    //危険高度に達しているかどうか
    [System.NonSerialized]
    public bool danger;
    /// <summary>
    /// under latches the fade trigger; sound records that the alarm has started in this danger
    /// spell.
    /// </summary>
    bool under;
    bool sound;
    [Header("メモとして活用して")]
    [SerializeField, TextArea(5, 10)]
    public string memo = default;
    // Start is called before the first frame update
    void Start()
    {
        under = sound = false;
        //初期値で高さ、色を指定
        Height.value = 1.0f;
        // The float cast avoids integer division; the defaults give 50 / 500 = 0.1.
        DangerPos.value = (float)DangerHeight / MaxHeight;

        //音
        audioSource = Player.GetComponent<AudioSource>();
        // Replaces the clip on the player's AudioSource, so the alarm plays through that source.
        audioSource.clip = cation;
    }

    // Update is called once per frame
    void Update()
    {
        //ゲージをプレイヤーの高度でMaxとの割合を反映
        Height.value = Player.GetComponent<Transform>().position.y / MaxHeight;

        //危険地帯に行ったら
        if (Player.GetComponent<Transform>().position.y <= DangerHeight)
        {
            // Playback starts at 2 s on the first danger frame; past 4.3 s it jumps back to 2, so
            // the 2–4.3 s section loops while in danger.
            if(!sound)
            {
                audioSource.time = 2f;
                audioSource.Play();
                sound = true;
            }
            if(audioSource.time >= 4.3f)
            {
                audioSource.time = 2;
            }
            Debug.Log(audioSource.timeSamples);

            // DangerColor rises 3 per second and green and blue follow its cosine, so the colour
            // cycle repeats about every 2.1 s (2π / 3).
            DangerColor += Time.deltaTime * 3.0f;
            Image.GetComponent<Image>().color = new Color(255, Mathf.Cos(DangerColor), Mathf.Cos(DangerColor));
            //突入時に使用する変数
            danger = true;
        }
        else
        {
            //もとに戻す
            //スリープ状態に切り替えることで、また カウントを0はじめ再生を切り替える
            audioSource.Stop();
            // Clearing these lets the next danger spell restart the alarm at 2 s and the colour
            // cycle at cos(0) = 1.
            sound = false;
            DangerColor = 0;
            Image.GetComponent<Image>().color = Color.white;
            //脱出時に使用する変数
            danger = false;
            // Cleared only above DangerHeight; with the default 50, the player must climb above 50
            // before another fade can start.
            under = false;
        }
        // The under flag starts the fade out and in once on reaching 15 or below; it is cleared
        // above the danger height.
        if(Player.GetComponent<Transform>().position.y <= 15 && !under)
        {
            // Both start in the same frame. FadeIn waits 2 s first, so with fadeDuration 1 the
            // fade-out is done before the fade-in begins; if fadeDuration exceeds 2, both write
            // the panel colour in the same frames.
            StartCoroutine(FadeOut());
            StartCoroutine(FadeIn());

            // Needs a Boss_Attack component on the Boss object.
            Boss.GetComponent<Boss_Attack>().enabled = false;
            under = true;
        }
    }
    /// <summary>
    /// Lerps the panel alpha from its current value to 1 over fadeDuration, stepping by frame time.
    /// With fadeDuration of 0 or less the loop is skipped and the final colour is set at once.
    /// </summary>
    public IEnumerator FadeOut()
    {
        this.fadePanel.enabled = true;  // パネルを表示

        float elapsedTime = 0f; // 経過時間を初期化
        // フェードアウトする色を取得して、アルファ値を1に設定
        Color startColor = this.fadePanel.color;
        // Keeps the panel's RGB; only alpha is driven.
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 1f);
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime; // 経過時間を更新

            // フェードアウトの進行度を計算（経過時間に合わせて0から1の範囲に変換）
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);
            // パネルの色を徐々にフェードアウトする
            this.fadePanel.color = Color.Lerp(startColor, endColor, t);

            // 1フレーム待つ
            yield return null;
        }

        // 最終的に完全にフェードアウトされていることを確認
        this.fadePanel.color = endColor;

    }

    /// <summary>
    /// Starts from whatever alpha the panel has after the 2 s wait and lerps it to 0. The panel
    /// stays enabled at zero alpha.
    /// </summary>
    public IEnumerator FadeIn()
    {
        // 2秒待ってからフェードイン処理を実行
        yield return new WaitForSeconds(2);
        this.fadePanel.enabled = true;  // パネルを表示

        float elapsedTime = 0f; // 経過時間を初期化
        // フェードアウトする色を取得して、アルファ値を0に設定
        Color startColor = this.fadePanel.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0f);
        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime; // 経過時間を更新

            // フェードアウトの進行度を計算（経過時間に合わせて0から1の範囲に変換）
            float t = Mathf.Clamp01(elapsedTime / fadeDuration);
            // パネルの色を徐々にフェードアウトする
            this.fadePanel.color = Color.Lerp(startColor, endColor, t);

            // 1フレーム待つ
            yield return null;
        }

        // 最終的に完全にフェードアウトされていることを確認
        this.fadePanel.color = endColor;

    }
}
