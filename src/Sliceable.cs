/*
 * Exposes the serialized SliceableData that Player reads when one of this object's child pieces is
 * cut.
 */
using UnityEngine;

public class Sliceable : MonoBehaviour
{
    [SerializeField]
    private SliceableData data;
    public SliceableData Data { get { return data; } }
}
