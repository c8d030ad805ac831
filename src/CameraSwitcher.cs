/*
 * Pressing V toggles between a main camera object and a cockpit camera object, and in cockpit mode
 * the mouse turns a view target inside the cockpit. Mouse movement adds to yaw and pitch. With no
 * movement, the view eases back to straight ahead and the stored angles are read back from the
 * eased rotation, so the next movement continues from where the easing left off.
 */
using UnityEngine;

public class CameraSwitcher : MonoBehaviour
{
    public GameObject mainCamera;  // メインカメラ（通常視点）
    public GameObject cockpitCamera; // コックピットカメラ
    public Transform cockpitViewTarget; // コックピット内で視点を変更するオブジェクト（空のオブジェクト）

    private bool isCockpit = false;
    private Vector2 lookInput = Vector2.zero;
    private float yaw = 0f;
    private float pitch = 0f;

    public float rotationSpeed = 100f; // 視点移動の速さ
    public float returnSpeed = 2f; // 視点を元に戻す速さ

    void Awake()
    {
        // Both camera objects must be assigned, since Awake uses them at once; the scene starts in
        // the main view.
        mainCamera.SetActive(true);
        cockpitCamera.SetActive(false);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            isCockpit = !isCockpit;
            mainCamera.SetActive(!isCockpit);
            cockpitCamera.SetActive(isCockpit);
        }
        lookInput = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        if (isCockpit && cockpitViewTarget != null)
        {
            if (lookInput != Vector2.zero)
            {
                // スティックが操作されているときは視点を変える
                yaw += lookInput.x * rotationSpeed * Time.deltaTime;
                pitch -= lookInput.y * rotationSpeed * Time.deltaTime;
                yaw = Mathf.Clamp(yaw, -90f, 90f);
                pitch = Mathf.Clamp(pitch, -90f, 90f);
                
                cockpitViewTarget.localRotation = Quaternion.Euler(pitch, yaw, 0f);
            }
            else
            {
                // スティックが戻されたら視点をゆっくり元に戻す
                Quaternion targetRotation = cockpitViewTarget.localRotation;
                Quaternion defaultRotation = Quaternion.identity; // デフォルトの視点
                cockpitViewTarget.localRotation = Quaternion.Slerp(targetRotation, defaultRotation, Time.deltaTime * returnSpeed);

                // 現在の角度を保存
                Vector3 currentAngles = cockpitViewTarget.localRotation.eulerAngles;
                // eulerAngles reports 0..360, so 350 becomes -10 here; without this, a small
                // leftward angle would clamp to 90 on the next mouse move.
                yaw = NormalizeAngle(currentAngles.y);
                pitch = NormalizeAngle(currentAngles.x);
            }
        }
    }

    private float NormalizeAngle(float angle)
    {
        if (angle > 180f) return angle - 360f;
        return angle;
    }
}
