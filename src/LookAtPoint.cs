/*
 * Holds a position together with two bounding vectors, smallerThan and greaterThan.
 */
using UnityEngine;

public class LookAtPoint
{
    public Vector3 position;
    public Vector3 smallerThan;
    public Vector3 greaterThan;
}
