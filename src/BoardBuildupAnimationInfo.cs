/*
 * A serializable holder of normal and slow timing values for the honey and piece board-buildup
 * animations.
 */
using System;

[Serializable]
public class BoardBuildupAnimationInfo {
    public float honeyAnimationNormal = 0.001f;
    public float honeyAnimationSlow = 0.02f;
    public float pieceAnimationNormal = 0.01f;
    public float pieceAnimationSlow = 0.02f;
}
