/*
 * Serializable value types that Unity can show and save in the Inspector. They hold a mouse button
 * with pointer and wheel sensitivities, a min-max float range, a width-by-length area centred on a
 * Transform, and an alignment target. The target has a centre, two angles, a distance and Range
 * limits for the angles and the distance. Each constructor only copies its arguments into the
 * fields of the same name.
 */
using UnityEngine;
[System.Serializable]
public struct MouseSettings
{
    public int mouseButtonID;
    public float pointerSensitivity;
    public float wheelSensitivity;
    public MouseSettings(int mouseButtonID, float pointerSensitivity, float wheelSensitivity)
    {
        this.mouseButtonID = mouseButtonID;
        this.pointerSensitivity = pointerSensitivity;
        this.wheelSensitivity = wheelSensitivity;
    }
}
[System.Serializable]
public struct Range
{
    public float min;
    public float max;
    public Range(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
[System.Serializable]
public struct PlaneArea
{
    public Transform center;
    public float width;
    public float length;
    public PlaneArea(Transform center, float width, float length)
    {
        this.center = center;
        this.width = width;
        this.length = length;
    }
}[System.Serializable]
public struct AlignTarget
{
    public Transform center;
    public Vector2 angles;
    public float distance;
    /// <summary>
    /// A single Range covers both components of angles.
    /// </summary>
    public Range angleRange;
    public Range distanceRange;
    public AlignTarget(Transform center, Vector2 angles, float distance, Range angleRange, Range distanceRange)
    {
        this.center = center;
        this.angles = angles;
        this.distance = distance;
        this.angleRange = angleRange;
        this.distanceRange = distanceRange;
    }
}
