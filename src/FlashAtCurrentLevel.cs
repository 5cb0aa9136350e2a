/*
 * Loops a flash on the attached sprite while the object is enabled. Each cycle scales the sprite
 * by 1 + t * growth and fades its alpha to 1 - t over duration seconds. A manually stepped fiber
 * drives the loop, advanced once per Update, restarted on enable and terminated on disable.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class FlashAtCurrentLevel : MonoBehaviour {

    private readonly Fiber anim = new Fiber(FiberBucket.Manual);

    public float growth = 1f; 
    public float duration = 1f;

    void OnEnable() {
        ResetAnimation();
    }

    void OnDisable() {
        anim.Terminate();
    }

    void Update() {
        anim.Step();
    }

    public void ResetAnimation() {
        anim.Start(FlashAnim());
    }

    IEnumerator FlashAnim() {

        UISprite sprite = GetComponent<UISprite>();
        // Without a UISprite the fiber ends at once and nothing animates.
        if (sprite == null) yield break;

        while (true) {
            yield return FiberAnimation.Animate(duration, t => {
                transform.localScale = UIWidget.DEFAULT_VECTOR3_ONE * (1 + t * growth);
                sprite.Alpha = 1 - t;
            });
        }
        
    }
}
