/*
 * Shows a fill bar by setting local x scale to the clamped amount times maxLength, e.g. 0.5 gives
 * 1.04; GetAmount returns the value as passed, unclamped.
 */
using UnityEngine;

public class BanProcess : MonoBehaviour
{
    private float amount;
    public float maxLength = 2.08f;

    public float GetAmount() {
        return amount;
    }
    public void SetAmount(float amount) {
        this.amount = amount;
        amount = Mathf.Clamp01(amount);
        Vector3 vector3 = transform.localScale;
        vector3.x = amount * maxLength;
        transform.localScale = vector3;
    }
}
