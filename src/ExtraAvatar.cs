/*
 * Unity component that holds one label reference and has no behaviour of its own.
 */
using UnityEngine;

public class ExtraAvatar : MonoBehaviour
{
    public UILabel playerCount;
}
