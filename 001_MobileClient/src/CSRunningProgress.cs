/*
 * Shows a bar of the ninja's distance toward a target set by ShowRunningProgress, refreshing every
 * tenth frame once the target is nonzero.
 */
using UnityEngine;

public class CSRunningProgress : MonoBehaviour {

    public Transform TrPosition;

    public Transform TrProgress;

    public SpriteText STProgressName;

    public float fStartX;

    public float fDis;

    float fFixedProgress = 0;

    void Update()
    {

        if (fFixedProgress != 0 && Time.frameCount % 10 == 0)
        {
            // For example, a distance of 50 toward 200 gives 0.25. The texture offset becomes
            // -0.75, the bar's x becomes fStartX + 0.25 * fDis, and the marker's x starts from
            // half of fStartX.
            float fRate = CSNinja.singleNinja.flDistance / fFixedProgress;
            fRate = Mathf.Clamp(fRate, 0f, 1f);
            TrProgress.gameObject.renderer.material.mainTextureOffset = new Vector2(-1f + fRate, 0f);
            TrProgress.localPosition = new Vector3(fStartX + fDis * fRate, TrProgress.localPosition.y, TrProgress.localPosition.z);
            TrPosition.localPosition = new Vector3((fStartX / 2) + fDis * fRate, TrPosition.localPosition.y, TrPosition.localPosition.z);
        }
    }

    public void ShowRunningProgress(string _des, float fixProgress)
    {
        STProgressName.Text = _des;
        fFixedProgress = fixProgress;
        // Targets of 10 or less remove the bar after one second.
        if (fixProgress <= 10)
        {
            Destroy(gameObject, 1f);
        }
    }
}
