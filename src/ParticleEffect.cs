using UnityEngine;

/// <summary>
/// A particle effect placed in a prefab.
/// </summary>
public class ParticleEffect : MonoBehaviour
{
}
