/*
 * Spawn runs on a timer set by ChangeRepeating. It turns each DetailEnemyType from NextEnemy into
 * an enemy kind and a fruit, then places a prefab copy at the spawner and tracks it in _enemies.
 * NextEnemy walks the current container's waves, replaying each wave for its repeat count. It also
 * counts enemies to move on to the next container, and stays on the last one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the enemies of the current WaveContainer's waves every _enemyDelay seconds while the game
/// runs, and moves on to the next container after its nextLevelCount enemies.
/// </summary>
public class PB_Spawner : MonoBehaviour
{
    // 羽付きはプレイヤーの頭上、ジャンプで届く高さ
    private const float WING_HEIGHT = 1.6f;

    public static PB_Spawner instance;

    public float _enemyDelay = Constants.SPAWN_SPEED;

    [SerializeField]
    private GameObject _enemyPrefab;
    [SerializeField]
    private DifficultyWave _difficultyWave;

    private List<PB_Enemy> _enemies = new List<PB_Enemy>();
    private int _level;
    private int _levelEnemyCount;
    private PB_SpawnerWave _wave;
    private int _waveIndex = -1;
    private int _enemyIndex;
    private int _repeatCount;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The old timer is cancelled so that only one timer runs, and a new _enemyDelay takes effect
    /// only through this call.
    /// </summary>
    public void ChangeRepeating()
    {
        CancelInvoke("Spawn");
        InvokeRepeating("Spawn", _enemyDelay, _enemyDelay);
    }

    public void Reset()
    {
        foreach (var enemy in _enemies)
        {
            if (enemy != null)
            {
                Destroy(enemy.gameObject);
            }
        }
        _enemies.Clear();
        _level = 0;
        _levelEnemyCount = 0;
        // With _wave null, the next NextEnemy call resets _enemyIndex, _repeatCount and _waveIndex
        // itself.
        _wave = null;
        ChangeRepeating();
    }

    public bool IsEnemyRemaining()
    {
        _enemies.RemoveAll(e => e == null);
        return _enemies.Count > 0;
    }

    void Spawn()
    {
        if (!PB_GameController.instance.isRunState) return;

        var detail = NextEnemy();
        // Values below 5 are apples and the rest are pineapples, with the kind cycling every five:
        // detail 7 gives the EnemyType of value 2 and Pineapple.
        var enemyType = (EnemyType)((int)detail % 5);
        var fruitType = (int)detail < 5 ? FruitType.Apple : FruitType.Pineapple;

        var position = transform.position;
        if (enemyType == EnemyType.Wing || enemyType == EnemyType.WingSpike)
        {
            position.y += WING_HEIGHT;
        }
        var enemy = Instantiate(_enemyPrefab, position, Quaternion.identity).GetComponent<PB_Enemy>();
        enemy._enemyType = enemyType;
        enemy._fruitType = fruitType;
        enemy._anim.runtimeAnimatorController = ResourceUtils.GetEnemyAnimationController(fruitType, enemyType);
        _enemies.Add(enemy);
        Debug.Log("Spawn " + detail);
    }

    DetailEnemyType NextEnemy()
    {
        var containers = _difficultyWave.waveContainers;
        var container = containers[_level];
        // With nextLevelCount 3, the fourth call moves to the next container and restarts the
        // count at 1; the last container never advances.
        if (_levelEnemyCount >= container.nextLevelCount && _level < containers.Length - 1)
        {
            _level++;
            _levelEnemyCount = 0;
            _wave = null;
            container = containers[_level];
        }
        _levelEnemyCount++;

        if (_wave == null || _enemyIndex >= _wave.enemies.Length)
        {
            _enemyIndex = 0;
            // A wave plays repeats + 1 times in a row: with repeats 2, _repeatCount goes 0, 1, 2,
            // and then a new wave is chosen.
            if (_wave != null && _repeatCount < _wave.repeats)
            {
                _repeatCount++;
            }
            else
            {
                _repeatCount = 0;
                // A new container (_wave null) starts at wave 0 unless it is random, and random
                // choice may pick the same wave again.
                _waveIndex = container.random ? Random.Range(0, container.waves.Length) : (_wave == null ? 0 : (_waveIndex + 1) % container.waves.Length);
                _wave = container.waves[_waveIndex];
            }
        }
        return _wave.enemies[_enemyIndex++];
    }
}
