using UnityEngine;

/// <summary>
/// Keeps the camera at its starting world z while the parent moves. Needs a parent.
/// </summary>
public class CameraControl : MonoBehaviour {
	//固定のz位置
	float fixedZ;

	// Use this for initialization
	void Start () {
		//z座標を記憶
		fixedZ = transform.position.z;
	}
	
	// Update is called once per frame
	void LateUpdate () {
	// Local z = start z − parent z matches world z only while the parent has no rotation or scale.
	Vector3 temp = transform.localPosition;
		//カメラの座標は変わらないように
	temp.z = fixedZ - transform.parent.position.z;
	transform.localPosition = temp;
	}
}
