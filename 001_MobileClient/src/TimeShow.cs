using UnityEngine;

/// <summary>
/// The run clock of a real-time PvP run, shown as minutes and seconds ("01:05").
/// </summary>
public class TimeShow : MonoBehaviour
{
    public SpriteText STTime;

    public void Show(float _time)
    {
        if (STTime == null)
        {
            return;
        }
        int seconds = Mathf.Max(0, (int)_time);
        STTime.Text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
