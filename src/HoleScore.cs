/*
 * Holds one hole's result: a score for each player index, plus that hole's par.
 */
using UnityEngine;

public class HoleScore
{
    public int[] score;
    public int holePar;
}
