/*
 * Drives a compass strip from the player's yaw. Start reads the player position once to build a
 * fixed reference direction, and sets the direction images to horizontal fill. Each Update,
 * GetAngle measures the player's forward against that reference, signs the angle and records
 * whether the turn since the last frame went left, right or nowhere. NMove then uses those fields
 * to slide the N image sideways and trim its fill. Only NImage is passed to NMove in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionMeter : MonoBehaviour
{
    [Header("特に何もせずに方角のスプライトを入れれば大丈夫")]
    [SerializeField]
    private Image N;     //北方向の画像
    [SerializeField]
    private Image NE;    //北東方向の画像
    [SerializeField]
    private Image E;     //東方向の画像
    [SerializeField]
    private Image SE;    //南東方向の画像
    [SerializeField]
    private Image S;     //南方向の画像
    [SerializeField]
    private Image SW;    //南西方向の画像
    [SerializeField]
    private Image W;     //西方向の画像
    [SerializeField]
    private Image NW;    //北西方向の画像
    [SerializeField]
    private GameObject Player;   //方角の基準となるオブジェクト

    //プレイヤーの位置を取得する変数
    private Vector3 playerPos;
    //プレイヤーの正面位置を取得する変数
    private Vector3 origin;
    //プレイヤーの角度を取得する変数
    private Vector3 playerAngle;
    //基準としているオブジェクトのY軸角度のプレイヤーの基準オブジェクトから見たプレイヤーの角度の算出し取得する変数
    private float angle;         //プレイヤーのZ軸回転角度
    private float signedAngle;    //基準としているオブジェクトのY軸角度のプレイヤーの基準オブジェクトから見たプレイヤーへの角度
    private float preangle;      //その一フレーム前の角度
    /// <summary>
    /// Signed change of signedAngle since the previous frame; its sign sets exactly one of left,
    /// right or front.
    /// </summary>
    private float mutation;
    //左回転しているか、右回転をしているか、あるいは動いていないかを判断するための変数
    private bool left;
    private bool right;
    private bool front;
    //スプライトのイメージをを格納する変数
    private Image NImage;
    private Image NEImage;
    private Image EImage;
    private Image SEImage;
    private Image SImage;
    private Image SWImage;
    private Image WImage;
    private Image NWImage;
    // Start is called before the first frame update
    void Start()
    {
        //画像方角の変数にイメージを格納
        NImage = N.GetComponent<Image>();
        NEImage = NE.GetComponent<Image>();
        EImage = E.GetComponent<Image>();
        SEImage = SE.GetComponent<Image>();
        SImage = S.GetComponent<Image>();
        SWImage = SW.GetComponent<Image>();
        WImage = W.GetComponent<Image>();
        NWImage = NW.GetComponent<Image>();
        //画像をfil Amountできるように数値を変更
        NImage.type = Image.Type.Filled;//まずはタイプの変更
        NImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX
        NEImage.type = Image.Type.Filled;//まずはタイプの変更
        NEImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX
        EImage.type = Image.Type.Filled;//まずはタイプの変更
        EImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX
        SEImage.type = Image.Type.Filled;//まずはタイプの変更
        SEImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX
        SImage.type = Image.Type.Filled;//まずはタイプの変更
        SImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX
        SWImage.type = Image.Type.Filled;//まずはタイプの変更
        SWImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX
        WImage.type = Image.Type.Filled;//まずはタイプの変更
        WImage.fillMethod = Image.FillMethod.Horizontal;//FilAmoun出来るようにXとYを選択。今回は回転するとなるとX

        //プレイヤーのスタート時の位置で基準値となる場所を確定
        playerPos = Player.transform.position;
        // GetAngle subtracts the same stored playerPos from this, so the reference direction is
        // always world (0, 0, 1).
        origin = new Vector3(playerPos.x, 0, playerPos.z + 1);

        //フラグ管理する変数には初期値を格納
        angle = 0.0f;
        signedAngle = 0.0f;
        left = false;
        right = false;
        front = false;
    }

    // Update is called once per frame
    void Update()
    {
        //プレイヤーの角度を取得するメソッドを呼び出し
        GetAngle();
        //プレイヤーの角度と基準との速度で画像の移動と塗りつぶしを変更するメソッド呼び出し
        NMove(NImage, angle, signedAngle, left, right, front);
    }

    //プレイヤーの角度を取得するメソッド
    private void GetAngle()
    {
        //プレイヤーのZ軸回転を取得
        playerAngle = Player.GetComponent<Transform>().rotation.eulerAngles;

        // Vector3.Angle is unsigned and lies in 0–180. For example, facing +X gives 90 and facing
        // -Z gives 180.
        angle = Vector3.Angle(origin - new Vector3(playerPos.x, 0, playerPos.z), Player.transform.forward);
        // eulerAngles.y is in [0, 360), so one branch always assigns. For example, y = 270 (facing
        // -X) gives angle 90 and signedAngle -90.
        if (0 <= playerAngle.y && playerAngle.y <= 180)
        {
            signedAngle = angle;
        }
        else if (180 < playerAngle.y && playerAngle.y < 360)
        {
            signedAngle = -angle;
        }
        // Signed change since last frame; for example, signedAngle 30 after 25 gives +5, so the
        // turn counts as right.
        mutation = signedAngle - preangle;   //前のangleとの比較
        // Stored after the subtraction so that the next frame compares against this frame's value;
        // preangle starts at 0, so the first frame's change equals signedAngle.
        preangle = signedAngle;
        // Exact float comparisons: any nonzero change counts as a turn, and front is set only when
        // the value is identical.
        if (mutation < 0)
        {
            left = true;
            right = false;
            front = false;
        }
        if (mutation > 0)
        {
            right = true;
            left = false;
            front = false;
        }
        if (mutation == 0)
        {
            front = true;
            left = false;
            right = false;
        }
    }

    //回転するスプライトを移動させるメソッド
    private void NMove(Image img, float angle, float signedAngle, bool left, bool right, bool front)
    {
        // 180 when facing +Z and 0 when facing -Z. The x position is this times 5.778, so facing
        // +Z puts the image at about 1040 and facing ±X at about 520, with y fixed at 400.
        float mutationAngle = 180 - angle;
        //角度で一定
        img.transform.localPosition = new Vector3(mutationAngle * 5.778f, 400, 0);
        //右回転をしているとき
        if (right == true)
        {
            // A right turn fills from the left edge. With front, neither the fill origin nor the
            // amount changes.
            img.fillOrigin = (int)Image.OriginHorizontal.Left; //plus
            // Fill changes only from 22.5 up: 22.5 gives 1, 33.75 gives 0.5 and 45 gives 0. Below
            // 22.5, the last fill amount stays.
            if (mutationAngle >= 22.5f)
            {
                img.fillAmount = 1 - (mutationAngle - 22.5f) / 22.5f;
            }
        }
        //左回転をしているとき
        if (left == true)
        {
            // A left turn uses the same fill formula but anchors it at the right edge.
            img.fillOrigin = (int)Image.OriginHorizontal.Right;   // minus
            if (mutationAngle >= 22.5f)
            {
                img.fillAmount = 1 - (mutationAngle - 22.5f) / 22.5f;
            }
        }
        Debug.Log(mutationAngle);
    }

    //回転するスプライトを移動させるメソッド
    private void NEMove(Image img, float angle, bool left, bool right, bool front)
    {
        // Moves the image but doesn't fill it. For a non-negative angle, x = 135 - angle. For a
        // negative one, x = -(185 + angle), so angle -30 gives x = -155.
        float mutationAngle = 0;
        //正の場合
        if (angle >= 0.0f)
        {
            img.transform.localPosition = new Vector3(135 - angle, 400, 0);
        }
        //負の場合
        if (angle < 0.0f)
        {
            mutationAngle = 185 + angle;
            img.transform.localPosition = new Vector3(-mutationAngle, 400, 0);
        }
    }
}
