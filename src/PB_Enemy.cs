using UnityEngine;

/// <summary>
/// Walks left at ENEMY_SPEED and leaves the field past its left edge. Damage kills it once: the score
/// counts it, and it is destroyed when its juice animation has played.
/// </summary>
[RequireComponent(typeof(Animator))]
public class PB_Enemy : MonoBehaviour
{
    public EnemyType _enemyType;
    public FruitType _fruitType;
    public bool _stunned;
    public Animator _anim;

    private bool _isDead;

    void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (_isDead)
        {
            if (_anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                Destroy(gameObject);
            }
            return;
        }

        // カットイン中は止まる
        if (PB_GameController.instance.state == GameState.FeverCutIn) return;

        transform.position += Vector3.left * Constants.ENEMY_SPEED * Time.deltaTime;
        if (transform.position.x < -7.5f)
        {
            Destroy(gameObject);
        }
    }

    public void Damage(KillType type)
    {
        if (_isDead) return;
        _isDead = true;

        Debug.Log("Kill " + _fruitType + " " + _enemyType + " by " + type);
        PB_GameController.instance.KillEnemy(_fruitType);
        GetComponent<BoxCollider2D>().enabled = false;
        _anim.runtimeAnimatorController = ResourceUtils.GetJuiceAnimationController(_fruitType);
        _anim.Play("Juice");
    }
}
