/*
 * Flies a goal sprite from a world start point to a HUD target. AnimationLogic takes a Parameters
 * object as the first array element. It can hide the sprite during a start delay. It then runs a
 * move and a scale in parallel for the same duration. The move follows movementCurve with a
 * downward bend from bendFactorCurve. The scale goes from the piece's scale to the size that
 * matches endSize.
 */
using System.Collections;
using NinjaUI;
using UnityEngine;

public class CollectToHudEffect : SpawnedEffect
{

    public UISprite goalSprite;
    public AnimationCurve movementCurve;
    public AnimationCurve scaleCurve;
    public AnimationCurve bendFactorCurve;
    public float sineHeight = 100f;
    public float WorldZ = -100f;
    public class Parameters
    {
        public Vector3 worldStart;
        public Vector3 worldEnd;
        public string spriteName;
        public float spriteScale;
        public Vector2 endSize;
        public float pieceScale;
        public int delayCount;
        public float startDelay;
        public float worldZ;
        public float flyDuration;
    }
    protected override IEnumerator AnimationLogic(object[] parameters)
    {
        Transform movePivot = base.transform;
        Parameters p = parameters[0] as Parameters;
        if (p.startDelay > 0)
        {
            goalSprite.gameObject.SetActive(false);
            yield return FiberHelper.Wait(p.startDelay);
            goalSprite.gameObject.SetActive(true);
        }
        // Each delay step lengthens the flight by 5%. Example: delayCount 4 and flyDuration 0.5
        // give (1 + 0.2) * 0.5 = 0.6 s.
        float totalDuraction = (1f + p.delayCount * 0.05f) * p.flyDuration;
        this.goalSprite.SpriteName = p.spriteName;
        this.goalSprite.transform.localScale = Vector3.one;
        // Scales the sprite so its height matches the target. Example: endSize.y 60 over a sprite
        // height of 120 gives 0.5.
        float endSpriteScale = p.endSize.y /goalSprite.Size.y;
        yield return FiberHelper.RunParallel(new IEnumerator[]
        {
          FiberAnimation.Animate(totalDuraction, delegate(float t)
          {
              Vector3 position = FiberAnimation.LerpNoClamp(p.worldStart,
                p.worldEnd,
                movementCurve.EvaluateNormalized(t));
              // Lowers the path by sineHeight times the bend curve's value at this point of the
              // flight.
              position.y -= this.sineHeight * this.bendFactorCurve.EvaluateNormalized(t);
              // For the last 30% of the flight, depth switches from the start depth to WorldZ.
              position.z = t > 0.7f ? this.WorldZ : p.worldZ;
              movePivot.position = position;
          }),
          FiberAnimation.ScaleTransform(movePivot,
              Vector3.one * p.pieceScale * p.spriteScale,
              Vector3.one * endSpriteScale,
              movementCurve,
              totalDuraction)
        }
        );
    }
}
