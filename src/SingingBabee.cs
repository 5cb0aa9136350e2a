/*
 * Animates a singing character from its own audio output. StartSinging loops the "sing" animation
 * on track 0, then either plays the clip or mutes it when sound effects are off. Each Update
 * measures loudness from the output samples, or from a per-colour curve when sound effects are
 * off. It smooths that value and squashes, stretches and tilts the animatable root to match. It
 * then compares raw loudness against thresholds to swap mouth and eye attachments by piece colour.
 * StopSinging stops audio, clears track 0 and resets scale.
 */
using Spine;

using UnityEngine;

public class SingingBabee : MonoBehaviour {
    /// <summary>
    /// Degrees of z rotation per unit of smoothed loudness.
    /// </summary>
    [SerializeField] float rotateFactor = 5;
    /// <summary>
    /// Controls how fast actualRms chases raw loudness. Each frame it closes deltaTime × jerky of
    /// the gap, for example about one sixth at 60 fps with the default of 10.
    /// </summary>
    [SerializeField] float jerky = 10;

    /// <summary>
    /// Multiplies smoothed loudness into the squash lerp factor. A product of 0 leaves unit scale,
    /// and 1 or more gives the full (0.8, 1.3, 1).
    /// </summary>
    [SerializeField] private float moveFactor;
    /// <summary>
    /// Raw loudness above this value opens the mouth.
    /// </summary>
    [SerializeField] private float threshold;
    /// <summary>
    /// Only the pink character uses this: above it, its tracks are cleared and its eyes are shown
    /// closed.
    /// </summary>
    [SerializeField] private float highThreshold;
    [SerializeField] private MatchFlag pieceColor;
    [SerializeField] private SkeletonAnimation anim;

    [SerializeField] private Transform squashAndStretch;

    [SerializeField] public UISprite shadow;

    private bool isOverThreshold;
    private float actualRms = 0;
    /// <summary>
    /// The root's starting x scale. It multiplies the squash result so a scaled character keeps its
    /// size.
    /// </summary>
    private float orgScale = 1;

    /// <summary>
    /// A buffer of 1024 samples that is refilled every frame from channel 0.
    /// </summary>
    private float[] soundData = new float[1024];
    private bool isPlaying;
    private AnimationCurve singingCurveNoSound;
    void Start() {
        GetComponent<AudioSource>().spatialBlend = 0;
        orgScale = AnimatableRoot.localScale.x;
        
    }

    public void StartSinging() {

        isPlaying  = true;
        anim.state.ClearTrack(0);
        anim.state.SetAnimation(0, "sing", true);
        // A muted source is never played, so Update sees it as not playing and drives the motion
        // from EmulateSound instead.
        if (!AudioManager.Instance.SoundEffectsActive)
            GetComponent<AudioSource>().mute = true;
        else
            GetComponent<AudioSource>().Play();
    }

    public void StopSinging()  {
        isPlaying = false;
        GetComponent<AudioSource>().Stop();
        if (anim.state != null)
            anim.state.ClearTrack(0);
        // Both the object's transform and squashAndStretch are reset to unit scale.
        transform.localScale = Vector3.one;
        if (squashAndStretch != null)
            squashAndStretch.localScale = Vector3.one;
    }

    void Update() {
        UpdateDefault();

    }

    /// <summary>
    /// Points at squashAndStretch when it is assigned, otherwise at this object's transform.
    /// </summary>
    private Transform AnimatableRoot { get { return squashAndStretch != null ? squashAndStretch : transform; } }

    void UpdateDefault() {
        // When the source is silent, any active singing is stopped. With sound effects on there is
        // nothing left to animate, but with them off the method falls through to emulation.
        if (!GetComponent<AudioSource>().isPlaying) {
            if (isPlaying)
                StopSinging();

            if (AudioManager.Instance.SoundEffectsActive)
                return;
        }

        float v = 0;
        float sum = 0;

        if (GetComponent<AudioSource>().isPlaying) {
            GetComponent<AudioSource>().GetOutputData(soundData, 0);

            foreach (var item in soundData) {
                sum += item * item;
            }
            // This is the square root of the summed squares, not of their mean. Example: 1024
            // samples of 0.01 give a sum of 0.1024 and v = 0.32.
            v = Mathf.Sqrt(sum);

            // Example: actualRms 0, v 0.32, deltaTime 0.016 and jerky 10 give a new actualRms of
            // 0.0512.
            actualRms = actualRms + ((v - actualRms) * Time.deltaTime * jerky);

        } else if (!AudioManager.Instance.SoundEffectsActive) {
            v = EmulateSound();
            actualRms = actualRms + ((v - actualRms) * Time.deltaTime * jerky);

        }



        // Vector3.Lerp clamps its factor to 0 to 1. Example: actualRms 0.05 and moveFactor 4 give
        // t = 0.2, so the scale is (0.96, 1.06, 1) times orgScale.
        AnimatableRoot.localScale = Vector3.Lerp(
            Vector3.one, new Vector3(0.8f, 1.3f, 1), (actualRms * moveFactor)
            ) * orgScale;
        AnimatableRoot.localRotation = Quaternion.Euler(0, 0, actualRms * rotateFactor);

        

        // These checks use raw v, not the smoothed value. Below 0.015 nothing happens; between
        // 0.015 and threshold, track 0 is cleared and the flag is reset.
        if (v > threshold) {
            if (!isOverThreshold) {
                isOverThreshold = true;
            }
        } else if (v < 0.02f * 0.75f) {
        } else {
            anim.state.ClearTrack(0);
            isOverThreshold = false;
        }

        // Each colour's skeleton has its own slot and attachment names. Colours not listed here
        // keep their attachments unchanged.
        if (pieceColor == MatchFlag.Yellow) {
            if (v > threshold) {
                anim.skeleton.SetAttachment("mouth open2", "mouth open");
                anim.skeleton.SetAttachment("mouth closed2", null);
                anim.skeleton.SetAttachment("eyes", "eyes open");
                anim.skeleton.SetAttachment("pupil012", "pupil01");
                anim.skeleton.SetAttachment("pupil022", "pupil02");
            }
            else {
                anim.skeleton.SetAttachment("eyes", "eyes open");
                anim.skeleton.SetAttachment("pupil012", "pupil01");
                anim.skeleton.SetAttachment("pupil022", "pupil02");
                anim.skeleton.SetAttachment("mouth open2", null);
                anim.skeleton.SetAttachment("mouth closed2", "mouth closed");
            }
        }

        else if (pieceColor == MatchFlag.Pink) {
            if (v > threshold) {
                if (v > highThreshold) {
                    anim.state.ClearTracks();
                    anim.skeleton.SetAttachment("eyes closed", "eyes closed");
                }
                anim.skeleton.SetAttachment("mund_lukket", "mund_open");
            }
            else {
                anim.skeleton.SetAttachment("mund_lukket", "mund_lukket");
                anim.skeleton.SetAttachment("eyes closed", null);
            }
        }

        else if (pieceColor == MatchFlag.Green) {
            anim.skeleton.SetAttachment("eyes_open", "eyes_open");
            anim.skeleton.SetAttachment("eye_closed", null);

            if (v > threshold) {
                anim.skeleton.SetAttachment("mund_open", "mund_open");
                anim.skeleton.SetAttachment("mund_lukket copy", null);
            }
            else {
                anim.skeleton.SetAttachment("mund_open", null);
                anim.skeleton.SetAttachment("mund_lukket copy", "mund_lukket copy");
            }
        }

        else if (pieceColor == MatchFlag.Red) {
            anim.skeleton.SetAttachment("eyes_closed2", "eyes_open");
            if (v > threshold) {
                anim.state.ClearTracks();
                anim.skeleton.SetAttachment("mund012", "mund02");
            }
            else {
                anim.skeleton.SetAttachment("mund012", "mund01");
            }
        }
    }

    /// <summary>
    /// Each colour samples the shared curve at a different time offset, so characters move out of
    /// step with each other. Any other colour samples the curve at time 0.
    /// </summary>
    float EmulateSound() {
        float time = 0;

        switch (pieceColor) {
            case MatchFlag.Yellow:
                time = Time.timeSinceLevelLoad + 0.2f;
                break;
            case MatchFlag.Red:
                time = Time.timeSinceLevelLoad + 0;
                break;
            case MatchFlag.Pink:
                time = Time.timeSinceLevelLoad + 0.6f;
                break;
            case MatchFlag.Green:
                time = Time.timeSinceLevelLoad + 0.35f;
                break;

            default:
                break;
        }



        return SingletonAsset<CurvesDatabase>.Instance.SingingCurveNoSound.Evaluate(time);

    }


}
