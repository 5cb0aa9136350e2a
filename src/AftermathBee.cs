/*
 * Swaps the renderer's shared material, masked from Awake onward, and switches it to the unmasked
 * material once SetUnmasked is called.
 */
using UnityEngine;
using Spine;

public class AftermathBee : MonoBehaviour
{
    public SkeletonAnimation spine;

    [SerializeField] private Material maskedMaterial;
    [SerializeField] private Material unmaskedMaterial;

    private void Awake()
    {
        gameObject.GetComponent<Renderer>().sharedMaterial = maskedMaterial;
    }

    public void SetUnmasked()
    {
        gameObject.GetComponent<Renderer>().sharedMaterial = unmaskedMaterial;
    }
}
