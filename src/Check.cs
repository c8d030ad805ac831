using UnityEngine;

/// <summary>
/// Hides the cube at start and writes back its first scale every frame.
/// </summary>
public class Check : MonoBehaviour
{
    [SerializeField] GameObject cube;

    Vector3 CubeScale;
    Vector3 CubePos;
    Vector3 startPos;

    public float strechspeed;
    // Start is called before the first frame update
    void Start()
    {
        cube.SetActive(false);

        CubeScale = cube.transform.localScale;
        CubePos = cube.transform.localPosition;
        startPos = cube.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        cube.transform.localScale = CubeScale;
        // CubePos never changes after Start, so this always logs the starting position.
        Debug.Log(CubePos);
    }
}
