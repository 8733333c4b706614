/*
 * Marks a field with a lower bound, kept in min.
 */
using UnityEngine;

public class MinValueAttribute : PropertyAttribute
{
    public float min;

    public MinValueAttribute(float min)
    {
        this.min = min;
    }
}
