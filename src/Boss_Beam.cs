/*
 * Grows two beam objects every frame while their parent is enabled. Awake records each beam's
 * starting local scale and position, and OnEnable restores both and turns the Eye object toward
 * the player. Update then lengthens each beam along local z by StrechSpeed and moves it forward by
 * half that amount. Example: StrechSpeed 2 for 10 frames adds 20 to scale z and 10 to position z.
 */
using UnityEngine;

public class Boss_Beam : MonoBehaviour
{
    [Header("ここに左目のビームのオブジェクト")]
    [SerializeField] private GameObject L_Beam;
    [Header("ここに右目のビームのオブジェクト")]
    [SerializeField] private GameObject R_Beam;
    [Header("")]
    [Header("プレイヤーのオブジェクト")]
    [SerializeField] private GameObject Player;
    [Header("目の親オブジェクト")]
    [SerializeField] private GameObject Eye;

    public bool beam;//ビームポイント＝trueで出力
    private Vector3 L_FirstScale;
    private Vector3 R_FirstScale;
    private Vector3 L_FirstPos;
    private Vector3 R_FirstPos;
    private Vector3 L_Beam_Scale;
    private Vector3 R_Beam_Scale;
    private Vector3 L_Beam_Pos;
    private Vector3 R_Beam_Pos;

    [Header("")]
    [Header("ビームの伸びる速さ（届く距離）")] public float StrechSpeed;

    [Header("メモとして活用して")]
    [SerializeField, TextArea(5, 10)] public string memo = "";

    //ビーム照射口の長さを初期値を設定する
    private void Awake()
    {
        L_FirstScale = L_Beam.transform.localScale;
        L_Beam_Scale = L_Beam.transform.localScale;

        R_FirstScale = R_Beam.transform.localScale;
        R_Beam_Scale = R_Beam.transform.localScale;
        //ビーム照射口の座標の初期値を設定する
        L_FirstPos = L_Beam.transform.localPosition;
        L_Beam_Pos = L_Beam.transform.localPosition;

        R_FirstPos = R_Beam.transform.localPosition;
        R_Beam_Pos = R_Beam.transform.localPosition;

    }
    void OnEnable()//オブジェクトがアクティブになったら処理する関数
    {
        //ビームフラグをtrueにしてビームが出るようにする
        beam = true;
        //ビーム照射口の長さ、座標を初期値に戻す
        L_Beam.transform.localScale = L_FirstScale;
        R_Beam.transform.localScale = R_FirstScale;
        L_Beam_Scale = L_FirstScale;
        R_Beam_Scale = R_FirstScale;

        L_Beam.transform.localPosition = L_FirstPos;
        R_Beam.transform.localPosition = R_FirstPos;
        L_Beam_Pos = L_FirstPos;
        R_Beam_Pos = R_FirstPos;

        //Bossの目にプレイヤーの座標を送る
        Eye.transform.LookAt(Player.transform.position);
    }
    void Update()
    {

        //ビームの照射を伸ばす
        L_Beam_Scale.z += StrechSpeed;
        R_Beam_Scale.z += StrechSpeed;

        L_Beam_Pos.z += StrechSpeed / 2;
        R_Beam_Pos.z += StrechSpeed / 2;

        //照射口を伸ばす
        L_Beam.transform.localScale = L_Beam_Scale;
        R_Beam.transform.localScale = R_Beam_Scale;


        //照射口の座標を変えて伸ばす方向をかえる
        L_Beam.transform.localPosition = L_Beam_Pos;
        R_Beam.transform.localPosition = R_Beam_Pos;

    }
}
