/*
 * Relays animation events to the shared audio controller for the new-title star and finish sounds.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

    private void PlayStarSound(float _pitch) {
        CSAudioControl.singleAudio.PlayAu_NewTitleStar(_pitch);
    }

    private void PlayFinishNewTitle() {
        CSAudioControl.singleAudio.PlayAu_NewTitleFinish();
    }
}
