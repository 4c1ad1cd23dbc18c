/*
 * Places an effect at an offset and rotation relative to the given transform, then detaches it to
 * keep that world placement.
 */
using UnityEngine;

public class EnemyParticleInit : MonoBehaviour
{
    public Vector3 OffsetPist;
    public Vector3 Rotation;
    public void InitParticlePosi(Transform Tposi)
    {
        transform.parent = Tposi;
        transform.localPosition = OffsetPist;
        transform.localEulerAngles = Rotation;
        transform.localScale = Vector3.one;
        transform.parent = null;
    }
}
