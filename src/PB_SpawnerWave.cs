/*
 * A serializable wave description: a repeat count plus the enemy types it spawns.
 */
using System;

[System.Serializable]
public class PB_SpawnerWave
{
    public int repeats = 0;
    public DetailEnemyType[] enemies;
}
