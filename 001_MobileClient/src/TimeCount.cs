/*
 * Counts timeCountBack down in seconds and redraws the text roughly once a second as days, hours,
 * minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCount  : MonoBehaviour{
	
	public Text  tex;
	public float timeCountBack;
	public float lastTime;
	
	void Start()
	{
		lastTime = timeCountBack;
		ChangeTime (lastTime);
	}

	void  Update()
	{
		// lastTime is the value last shown. The text is redrawn only once the countdown has fallen
		// at least one second below it.
		if (lastTime - timeCountBack < 1.0f) {
			timeCountBack -= Time.deltaTime;
		} else {
			lastTime = timeCountBack;
			ChangeTime (lastTime);
		}
	}

	private void ChangeTime(float timeDisplay)
	{
		if (timeDisplay <= 0) {
			tex.text = string.Empty;
			return;
		}

		// Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second, shown with two-digit
		// hours, minutes and seconds.
		int day = (int)(timeDisplay / (3600 * 24));

		int hour =(int)((timeDisplay - day * 86400)/3600);
		string hourString = hour.ToString ();
		if (hour < 10) {
			hourString = "0" + hourString;
		}
		int minutes =(int)((timeDisplay - day * 86400 - hour * 3600)/60);
		string minutesString = minutes.ToString ();
		if (minutes < 10) {
			minutesString = "0" + minutesString;
		}
		int seconds = (int)(timeDisplay - day * 86400 - hour * 3600 - minutes * 60);
		string secondsString = seconds.ToString ();
		if (seconds < 10) {
			secondsString = "0" + secondsString;
		}
		tex.text ="剩余时间："+ day+"天"+hourString+"小时"+minutesString+"分钟"+secondsString+"秒";
	}

	public void SetTime(float sT)
	{
		// Differences of 3 seconds or less are ignored. A bigger jump resets both values and is
		// drawn after one more second has passed.
		if (timeCountBack - sT > 3 || sT - timeCountBack > 3) {
			lastTime = sT;
			timeCountBack = sT;
		}
	}
}
