/*
 * Fades a SpriteText's colour from one value to another over a set time, after an optional delay,
 * then removes itself. Begin replaces any fade already on the object. A zero or negative duration
 * sets the final colour at once and returns null.
 */
using UnityEngine;

public class SpriteTextColor : MonoBehaviour {
	public SpriteText sprite;
	public float f_DelayTime;
	public float duringTime;
	public Color colorFrom;
	public Color colorTo;
	private float passedTime;
	
	public static SpriteTextColor Begin ( GameObject go ,   Color to ,   float duringTime  )  {
        SpriteTextColor tc = go.GetComponent<SpriteTextColor>();
        if(tc != null) {
            // Destroy takes effect at the end of the frame, so the old and new components can
            // exist together briefly.
            Destroy(tc);
        }
        if(duringTime > 0) {
            tc = go.AddComponent<SpriteTextColor>();
            tc.sprite = go.GetComponent<SpriteText>();
            tc.duringTime = duringTime;
            tc.colorTo = to;
            // This overload fades from the text's current colour.
            tc.colorFrom = tc.sprite.Scolor;
            return tc;
        }else {
            go.GetComponent<SpriteText>().Scolor = to;
        }
        return null;
    }
	public static SpriteTextColor Begin ( GameObject go ,   Color from ,   Color to ,   float duringTime  )  {
        SpriteTextColor tc = go.GetComponent<SpriteTextColor>();
        if(tc != null) {
            Destroy(tc);
        }
        if(duringTime > 0) {
            tc = go.AddComponent<SpriteTextColor>();
            tc.sprite = go.GetComponent<SpriteText>();
            tc.duringTime = duringTime;
            tc.colorTo = to;
            tc.colorFrom = from;
            tc.sprite.Scolor = from;
            return tc;
        }else {
            go.GetComponent<SpriteText>().Scolor = to;
        }
        return null;
    }
	/// <summary>
	/// Normal(0,1,x) returns x, so progress goes straight into Color.Lerp.
	/// </summary>
	private float Normal ( float start ,   float end ,   float value  )  {
		return value*(end-start) + start;
	}
	
	private void  ChangeColor ( float process  )  {
		sprite.Scolor = Color.Lerp(colorFrom,colorTo,process);
	}
	
	private void  Update ( )  {
		// Begin leaves f_DelayTime at 0, so any delay has to be set on the returned component.
		if(f_DelayTime > 0) {
			f_DelayTime -= Time.deltaTime;
			return;
		}
		passedTime += Time.deltaTime;
		// Example: with a 2 s duration, 0.5 s in gives 0.25. At 1 or above, the final colour is
		// applied and the component destroyed.
		float process = passedTime/duringTime;
		if(process >= 1) {
			ChangeColor(Normal(0,1,1));
			Destroy(this);
		}else {
			ChangeColor(Normal(0,1,process));
		}
	}
}
