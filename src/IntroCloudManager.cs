/*
 * Moves each cloud in CloudList left every frame at its own random speed, and moves it to the
 * right edge once it passes the left edge.
 */
using UnityEngine;

using SelvaTec.Component.Engine;

public class IntroCloudManager : SelvaTecBehaviour {

    public GameObject[] CloudList;
    private float[] speed;
    private float width;

    void Start() {
        float scHeight = 2.0f * Camera.main.orthographicSize;
        float scWidth = scHeight * Camera.main.aspect;
        // The limit is half the visible width plus 1.5. Orthographic size 5 at 16:9 gives 8.89 +
        // 1.5 = 10.39, so a cloud passing x -10.39 jumps to x 10.39.
        width = (scWidth / 2.0f) + 1.5f;

        Debug.Log("Width : " + width);

        
        speed = new float[CloudList.Length];

        for (int i = 0, max = speed.Length; i < max; i++) {
            // Units per second before the 0.3 factor in GameUpdateProc: 2 to 6 gives the 0.01 to
            // 0.03 a frame that clouds drift at 60 frames a second.
            speed[i] = Random.Range(2f, 6f);
        }
    }

    protected override void GameUpdateProc() {
        float s = 1.0f;
        s *= 0.3f;
        s *= Time.deltaTime;

        for(int i = 0, max = CloudList.Length; i < max; i++) {
            GameObject go = CloudList[i];
            float x = go.transform.position.x - speed[i] * s;
            if(x < -width) {
                x = width;
            }
            go.transform.position = new Vector3(x, go.transform.position.y, go.transform.position.z);
        }
    }
}
