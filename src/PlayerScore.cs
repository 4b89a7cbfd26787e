/*
 * Holds per-player state: summed score, whether the ball is holed, and the ball object.
 */
using UnityEngine;

public class PlayerScore
{
    public int sumScore;
    public bool isInHole;
    public GameObject ball;
}
