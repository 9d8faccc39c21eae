/*
 * Plays the attached Animation component's default clip when the object starts.
 */
using UnityEngine;

public class BanAutoPlayAnim : MonoBehaviour {

    void Start() {
        this.animation.Play();
    }
}
