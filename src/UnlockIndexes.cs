/*
 * A serializable wrapper around an int array of unlock indexes.
 */
using System;
using UnityEngine;

[Serializable]
public class UnlockIndexes
{
    public int[] unlockIndexes;
}
