/*
 * Jitters a cockpit camera's local position around where it started, using two Perlin noise
 * channels driven by Time.time.
 */
using UnityEngine;

/// <summary>
/// コックピットカメラにゆるやかな横揺れと上下揺れを与えるスクリプト。
/// PerlinNoiseで自然なランダム性を付与し、元の位置から微小な範囲で揺れる。
/// </summary>
public class CockpitCameraShake : MonoBehaviour
{

    public float shakeIntensity = 0.02f;  // 微妙な揺れ強度（0.01～0.05程度が推奨）

    public float shakeSpeed = 5f;  // 揺れの速度

    private Vector3 initialLocalPos;  // 親に対する「初期ローカル座標」を保存


    void Start()
    {
        // 初期状態の「親からのローカル位置」を記録
        initialLocalPos = transform.localPosition;
    }

    /// <summary>
    /// PerlinNoiseを使った滑らかなランダム揺れ
    /// 親が動いても、初期位置からの差分だけ揺れるように設計
    /// </summary>
    void Update()
    {
        // X and Y sample different lines of the noise plane, so the two axes move independently.
        // Each ranges about ±0.5 before scaling, so the default 0.02 gives about ±0.01.
        float noiseX = Mathf.PerlinNoise(Time.time * shakeSpeed, 0f) - 0.5f;
        float noiseY = Mathf.PerlinNoise(0f, Time.time * shakeSpeed) - 0.5f;

        // 揺れ幅（左右と上下）
        Vector3 noiseOffset = new Vector3(noiseX, noiseY, 0f) * shakeIntensity;

        // 親を基準とした位置にノイズを加える
        transform.localPosition = initialLocalPos + noiseOffset;
    }
}
