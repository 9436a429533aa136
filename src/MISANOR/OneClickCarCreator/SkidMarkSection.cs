/*
 * Plain data holder for one skid mark section: pos, normal, tangent, posl, posr, intensity and
 * lastIndex, all public fields.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{

/// <summary>
/// Container object for Skid Section information
/// </summary>
public class SkidMarkSection
{
    public Vector3 pos = Vector3.zero;
    public Vector3 normal = Vector3.zero;
    public Vector4 tangent = Vector4.zero;
    public Vector3 posl = Vector3.zero;
    public Vector3 posr = Vector3.zero;
    public float intensity;
    public int lastIndex;
}

}
