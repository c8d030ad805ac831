using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves this UI element to follow the sphere's world X and Z, scaled by 15.
/// </summary>
public class PointerImage : MonoBehaviour
{
    private float scale = 15.0f;

    public Transform SphereTransfrom;

    RectTransform rectTransform;

    public bool isOut = false;              //面を越えたかどうかのフラグ

    // Start is called before the first frame update
    void Start()
    {
        // RectTransformを取得
        rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = Vector2.zero;

    }

    // Update is called once per frame
    void Update()
    {
        // 球の位置に基づいてAnchored Positionを設定
        float x = SphereTransfrom.position.x * -scale;
        // X is mirrored and z goes to y. A sphere at (2, y, 1) gives an anchored position of (-30, 15).
        float z = SphereTransfrom.position.z * scale;
        rectTransform.anchoredPosition = new Vector2(x, z);
    }

    /// <summary>
    /// Sets isOut once any corner leaves the screen and then recentres the element. Nothing in this
    /// class sets isOut back to false.
    /// </summary>
    private void CheckBoundsAndReset()
    {
        // RectTransformの四隅のワールド座標を取得
        Vector3[] worldCorners = new Vector3[4];
        rectTransform.GetWorldCorners(worldCorners);

        // 四隅の座標を画面上の座標に変換
        foreach (Vector3 corner in worldCorners)
        {
            // A null camera treats world corners as screen pixels, which matches a Screen Space
            // Overlay canvas.
            Vector3 screenPoint = RectTransformUtility.WorldToScreenPoint(null, corner);

            // 画面外に出ているか確認
            if (screenPoint.x < 0 || screenPoint.x > Screen.width ||
                screenPoint.y < 0 || screenPoint.y > Screen.height)
            {
                isOut = true;
                break;
            }

        }
        if (isOut == true)
            rectTransform.anchoredPosition = Vector2.zero;
    }
}
