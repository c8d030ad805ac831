/*
 * Scatters cloud prefabs over the StartPos to EndPos rectangle once at start, using a height map
 * to pick spots and sizes, and parents them here. Update then slides the whole group backward at
 * 100 units per second.
 */
using UnityEngine;

public class CloudsGenerator : MonoBehaviour
{
    public float Density = 2.0f;
    public Texture2D HeightMap;
    public GameObject[] Prefabs = new GameObject[0];

    public Vector3 StartPos = Vector3.zero;
    public Vector3 EndPos = new Vector3(100.0f, 0, 100.0f);

    // Start is called before the first frame update
    void Start()
    {
        int i = 0;
        Vector3 currPos = StartPos;
        while (currPos.z < EndPos.z)
        {
            currPos.z += Random.Range(Density / 2.0f, Density * 1.5f);
            currPos.x = StartPos.x;
            while (currPos.x < EndPos.x)
            {
                currPos.x += Random.Range(Density / 5.0f, Density * 5.0f);

                // Pixel coordinates scale the position by map size over rectangle size: with a
                // 256-pixel-wide map and a 100-unit span, x = 50 reads pixel 128.
                int px = (int)(HeightMap.width * (currPos.x) / (EndPos - StartPos).x);
                int py = (int)(HeightMap.height * (currPos.z) / (EndPos - StartPos).z);

                // A cloud is placed only where green is at least 0.75; blue sets the width as blue
                // * 200, so 0.5 gives 100.
                if (HeightMap.GetPixel(px, py).g < 0.75f) continue;

                float scalef = HeightMap.GetPixel(px, py).b * 40.0f;
                scalef *= 5.0f;
                currPos.y = 150.0f;

                int prefabsIndex = Random.Range(0, Prefabs.Length);



                i++;
                GameObject cloud = Instantiate(Prefabs[prefabsIndex], currPos, Quaternion.identity);
                cloud.transform.localScale = new Vector3(scalef, 10.0f, scalef);
                cloud.transform.parent = transform;
            }
        }
        Debug.Log(i);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.back * Time.deltaTime * 100.0f;
    }
}
