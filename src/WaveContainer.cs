/*
 * Inspector-set group of spawner waves, a next-level count and a random flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WaveContainer : MonoBehaviour
{
	public int nextLevelCount;
	public bool random;
	public PB_SpawnerWave[] waves;
}
