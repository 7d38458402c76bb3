/*
 * Inspector-filled holder of a WaveContainer array, with no behaviour of its own.
 */
using UnityEngine;

public class DifficultyWave : MonoBehaviour 
{
    public WaveContainer[] waveContainers;
}
