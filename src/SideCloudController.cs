using UnityEngine;

/// <summary>
/// The clouds along the sides of a map, a child of the map view.
/// </summary>
public class SideCloudController : MonoBehaviour
{
}
