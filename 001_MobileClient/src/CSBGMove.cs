/*
 * Scrolls the renderer's material texture offset horizontally while a game is running and the
 * ninja is alive, scaled by the adjusted frame time and the global move rate; the offset returns
 * to zero once its x passes 5.
 */
using UnityEngine;

public class CSBGMove : MonoBehaviour {
    public float speed = 0.0f;
    public bool isLine = false;
	
	// Update is called once per frame
	void Update () {
        if (PublicHolder.Instance.GlobalData == null) {
            return;
        }
	    if (PublicHolder.Instance.GlobalData.theGameState == GameState.Gaming && CSNinja.singleNinja.isDying == false) {
            // 根据难度系数加速背景滚动
            renderer.material.mainTextureOffset -= new Vector2(speed * CSNinja.adjustDeltaTime * PublicHolder.Instance.GlobalData.flmoveRate, 0);
            if (renderer.material.mainTextureOffset.x > 5) {
                renderer.material.mainTextureOffset = new Vector2(0, 0);
            }
        }
	}
}
