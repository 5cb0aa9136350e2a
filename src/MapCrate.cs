/*
 * Drives a crate on the map that stays visible while the farthest unlocked level is below
 * ShowUntilLevelNumber. The crate starts hidden. It can appear with a scale-up reveal on its own
 * fiber and plays an opening animation when unlocked. The fiber is terminated when the object is
 * destroyed.
 */
using System.Collections;
using Fibers;
using Spine.Unity;
using UnityEngine;
using Instantiator;

public class MapCrate : MonoBehaviour
{
    [SerializeField]
    private Transform scalePivot;
    [SerializeField]
    private SkeletonAnimation spine;
    [SerializeField]
    private AnimationCurve unlockScaleCurve;
    [SerializeField]
    private AnimationCurve revealMoveCurve;
    [SerializeField]
    private int showUntilLevelNumber = 1;

    private Fiber revealFiber = new Fiber();

    [SerializeProperty(1)]
    public int ShowUntilLevelNumber { get { return showUntilLevelNumber; } private set { showUntilLevelNumber = value; } }

    void Awake()
    {
        spine.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        revealFiber.Terminate();
    }

    public void UpdateUI(bool notTheLatestLevel)
    {
        MainLevelDatabase progress = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>();
        int unlockedLevel = progress.GetFarthestUnlockedLevelHumanNumber();

        // With notTheLatestLevel the newest unlock is not counted yet: farthest level 6 becomes 5,
        // so a crate with ShowUntilLevelNumber 6 stays shown until its unlock animation runs.
        if (notTheLatestLevel)
        {
            unlockedLevel--;
        }
        
        spine.gameObject.SetActive(unlockedLevel < showUntilLevelNumber);
    }

    public void Hide()
    {
        spine.gameObject.SetActive(false);
    }
    
    public IEnumerator AnimateUnlocking()
    {
        spine.PlayAnimation(0, "opening", false, false);
        yield return FiberAnimation.ScaleTransform(scalePivot, Vector3.zero, Vector3.one, unlockScaleCurve);
        spine.gameObject.SetActive(false);
    }

    public void Reveal()
    {
        // Reveal does nothing if the crate is already active.
        if (!spine.gameObject.activeSelf)
        {
            revealFiber.Start(AnimateReveal());
        }
    }

    IEnumerator AnimateReveal()
    {
        spine.gameObject.SetActive(true);
        yield return FiberAnimation.ScaleTransform(scalePivot, Vector3.zero, Vector3.one, revealMoveCurve);
    } 
}
