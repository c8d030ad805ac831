/*
 * Builds and runs a ring-shaped compass with height and below-ground displays. Start clones the
 * Test meter, a text-parent holder and a label once per slot. It places each clone on a circle of
 * the given radius under parent and labels it with a compass point or a degree value. Each Update
 * resets the label rotations, reads the player transform, shows the height (white at 50 or more,
 * red below) and turns the ring by the player's yaw. While the player is below 0, the alert
 * panel's alpha pulses.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIApear : MonoBehaviour
{
    [Header("全てをまとめてる親オブジェクト")]
    [SerializeField] GameObject parent = default;
    [Header("テキストが変形しないようにする親オブジェクト")]
    [SerializeField] GameObject TextParent = default;
    [Header("方位を示すメーター")]
    [SerializeField] Image Test = default;
    [Header("方位")]
    [SerializeField] TextMeshProUGUI Text = default;
    [Header("高度を表示するテキスト")]
    [SerializeField] TextMeshProUGUI Height = default;
    //image型で3つめのtestimgを作成。ボリュームをいじるだけで方角を増やせる
    Image[] testimg = new Image[24];
    TextMeshProUGUI[] text = new TextMeshProUGUI[24];
    GameObject[] textparent = new GameObject[24];   //textの親

    Vector3 scale;
    Vector3 TextScale;
    Vector3 TextPos;
    /// <summary>
    /// Degrees between neighbouring slots, set in Start.
    /// </summary>
    float angle;        //先の覆い声を親オブジェクトから作った正弦余弦で作った定数にそれぞれ角度を入れる
    float tx;
    float ty;           //半径を作るための定数
    float normalX;
    float normalY;      //testimgの大きさの初期値
    [Header("0m以下にプレイヤーが行ったとき警告するパネル")]
    [SerializeField] Image AlartPanel = default;
    [SerializeField] GameObject Player;
    Vector3 playerAngle;
    Vector3 playerPos;
    [Header("")]
    Color panelColor;
    [Header("方位磁針の半径")]
    public float radius = default;
    [Header("方位磁針の半径")]
    public float alart = default;

    //方位設定
    // Start is called before the first frame update
    void Start()
    {

        //scaleを角スケールを格納し親オブジェクトの大きさを変更
        scale = Test.transform.localScale;
        tx = scale.x;
        ty = scale.y;
        //1/定数は逆数
        normalX = 1 / tx;
        normalY = 1 / ty;
        //testimgの数で360度を割る
        angle = 360 / testimg.Length;
        for (int i = 0; i < testimg.Length; i++)
        {
            testimg[i] = Instantiate(Test);
            text[i] = Instantiate(Text);
            textparent[i] = Instantiate(TextParent);
            //parentオブジェクトの中に作る
            textparent[i].transform.parent = testimg[i].transform;
            textparent[i].transform.localPosition = Vector3.zero;//thisposition.zero(保管位置はゼロ地点
            //方角、数値設定
            if (i + 1 == 1)
            {
                text[i].text = "N";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 4)
            {
                text[i].text = "NE";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 7)
            {
                text[i].text = "E";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 10)
            {
                text[i].text = "SE";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 13)
            {
                text[i].text = "S";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 16)
            {
                text[i].text = "SW";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 19)
            {
                text[i].text = "W";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else if (i + 1 == 22)
            {
                text[i].text = "NW";
                text[i].GetComponent<TextMeshProUGUI>().fontSize = 35;
            }
            else
                text[i].text = (360 / text.Length * i).ToString();
            //生成数分実行
            //テキストの親を
            text[i].transform.parent = textparent[i].transform;
            //テキスト座標位置を
            TextPos = text[i].transform.localPosition;
            // Lifts the label 50 local units above its holder.
            TextPos.y += 50;
            text[i].transform.localPosition = TextPos;
            //テキスト大きさ変更
            TextScale = text[i].transform.localScale;
            TextScale.x = TextScale.x * normalX;
            TextScale.y = TextScale.y * normalY;
            // The scale is set after reparenting, so the reciprocal is applied in the holder's
            // local space.
            text[i].transform.localScale = TextScale;
            //テキスト回転直すため
            text[i].transform.rotation = Quaternion.Euler(0, 0, 180);
            //親オブジェクトを生成したオブジェクトにする
            testimg[i].transform.parent = parent.transform;
            //メーター座標
            testimg[i].transform.localPosition = Vector3.zero;
            // Slot i sits at (sin, cos) of 2πi/24 times radius: slot 0 at the top (0, radius) and
            // slot 6 at the right (radius, 0). The Z rotation of -15·i turns each meter to match
            // its place on the ring.
            testimg[i].transform.localPosition = new Vector3(Mathf.Sin(((2.0f * Mathf.PI)) / testimg.Length * i) * radius, Mathf.Cos(((2.0f * Mathf.PI)) / testimg.Length * i) * radius, 0);
            testimg[i].transform.rotation = Quaternion.Euler(0, 0, -(angle * i));
        }
        //初期値を０（透明）にしておく
        panelColor = AlartPanel.GetComponent<Image>().color;
        panelColor.a = 0;
    }

    /// <summary>
    /// OnEnable runs before Start on the first enable. The panel shown here is hidden again by the
    /// first Update with the player at or above 0.
    /// </summary>
    private void OnEnable()
    {
        panelColor.a = 0;
        AlartPanel.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < text.Length; i++)
        {
            // Each label's world rotation is reset to zero before the ring is rotated below.
            text[i].transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        // Must run before playerPos and playerAngle are read below.
        GetAngle();

        // Uses the default float formatting, so decimals are shown as is.
        Height.text = playerPos.y.ToString() + "m";
        if (playerPos.y >= 50)
        {
            Height.GetComponent<TextMeshProUGUI>().color = Color.white;
        }
        else
        {
            Height.GetComponent<TextMeshProUGUI>().color = Color.red;
        }

        // The ring's Z rotation follows the player's yaw directly.
        parent.transform.rotation = Quaternion.Euler(0, 0, playerAngle.y);

        if (playerPos.y < 0)
        {
            AlartPanel.enabled = true;

            // alart rises by π per second and alpha = cos(π - alart) × 0.8. From alart 0 that goes
            // -0.8, reaches 0.8 after 1 s and returns after 2 s. Surfacing resets alart to 0.
            alart += Time.deltaTime * Mathf.PI;
            panelColor.a = Mathf.Cos(Mathf.PI - alart) * 0.8f;
            AlartPanel.GetComponent<Image>().color = panelColor;
        }
        else
        {
            alart = 0f;
            AlartPanel.enabled = false;
        }
    }


    //プレイヤーの角度を取得するメソッド
    private void GetAngle()
    {
        //playerangleはplayerのZ軸回転
        playerAngle = Player.GetComponent<Transform>().rotation.eulerAngles;
        playerPos = Player.GetComponent<Transform>().position;
    }
}
