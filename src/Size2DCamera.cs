/*
 * Sizes an orthographic camera so its view spans cameraWidth/100 world units across, and places it
 * so the bottom edge sits at y = -dir.
 */
using UnityEngine;

public class Size2DCamera : MonoBehaviour {
	//摄像机的屏幕宽度
	public float cameraWidth = 1080;
	public int dir = 10;
	private void Start() {
		Camera cam = GetComponent<Camera>();
		float screenWidth = Screen.width;//游戏的宽度
		float screenHeight = Screen.height;//屏幕高度
		float wh = screenWidth / screenHeight;

		// A width of 1080 on a 1080x1920 screen gives height 19.2 and size 9.6.
		float worldHeight = cameraWidth / 100f / wh;
		//结果除以2就是orthographicSize
		cam.orthographicSize = worldHeight / 2;
		float targetOffs = worldHeight / 2 - dir;
		transform.position = new Vector3(0, targetOffs, -3f);
	}
}
