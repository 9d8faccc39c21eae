/*
 * Cycles the renderer's main texture through the frame array. It advances one frame each time
 * timeCount reaches timeFrame and wraps to the first frame after the last.
 */
using UnityEngine;

public class SkirtFrame : MonoBehaviour {
	private int num;
	public Texture2D[] frame;
	public Renderer ren;
	public float timeCount;
	public float timeFrame;
	
	private void  Start ( )  {
		if(ren != null && frame[0] != null)
			ren.material.SetTexture("_MainTex",frame[0]);
	}
	
	private void  Update ( )  {
		if ( timeCount < timeFrame ) {
			timeCount += Time.deltaTime;
		}
		else {
			timeCount = 0;
			num ++;
			// Wrap example: with 4 frames, num goes 1, 2, 3, then 0.
			if ( num == frame.Length ) {
				num = 0;
			}
			ren.material.SetTexture("_MainTex", frame[num]);
		}
	}
}
