/*
 * A Skin asset that adds two colours, which Player uses as the slice particle colour range, and a
 * distance value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New SliceableData", menuName = "Create SliceableData")]
public class SliceableData : Skin
{
    public Color colorA;
    public Color colorB;

    public float distance;
}
