/*
 * Tracks one monster's life and attack timing. Update adds elapsed time to the attack timer,
 * clamped to attackPeriod, and stops adding once the monster is dead. ShouldAttack turns true when
 * the timer is full, and it stays true until the caller calls ResetAttack. Life starts at maxLife.
 * The monster counts as dead only when currentLife is exactly zero. Hit feedback uses components
 * found under root, including inactive children.
 */
using UnityEngine;

public class MonsterInstance
{
    public int maxLife;
    public int currentLife;
    public float attackPeriod;
    public Transform root;
    public Transform prefabRoot;
    public Transform coinSpawnDummy;
    public MonsterAttack monsterAttack;

    float _attackTimer;
    AnimMonsterHit _animHit;
    FXHit _fxHit;

    /// <summary>
    /// Example: with attackPeriod 2 and the timer at 1.5, the ratio is 0.75. A dead monster reports
    /// 0.
    /// </summary>
    public float AttackRatio => IsDead ? 0f : _attackTimer / attackPeriod;
    public float LifeRatio => (float)currentLife / (float)maxLife;
    /// <summary>
    /// Death needs exactly zero, so any code that lowers currentLife must stop at 0 and not go
    /// below it.
    /// </summary>
    public bool IsDead => currentLife == 0;

    public MonsterInstance(Transform root, Transform prefabRoot, Transform coinSpawnDummy, int maxLife, float attackPeriod, MonsterAttack monsterAttack)
    {
        this.coinSpawnDummy = coinSpawnDummy;
        this.maxLife = maxLife;
        this.attackPeriod = attackPeriod;
        this.root = root;
        this.prefabRoot = prefabRoot;
        this.monsterAttack = monsterAttack;
        _attackTimer = 0f;
        currentLife = maxLife;

        _animHit = root.GetComponentInChildren<AnimMonsterHit>(true);
        _fxHit = root.GetComponentInChildren<FXHit>(true);
    }

    public void PlayHitAnim()
    {
        _fxHit.PlayHit();
        _animHit.Play();
    }

    public void Update(float dt)
    {
        if (IsDead == false)
        {
            _attackTimer += dt;
            // Example: a timer of 1.9 plus dt 0.3 clamps to 2.0 when attackPeriod is 2, which
            // keeps AttackRatio at 1 or below.
            _attackTimer = Mathf.Clamp(_attackTimer, 0f, attackPeriod);
        }
    }

    public bool ShouldAttack()
    {
        return IsDead == false && AttackRatio >= 1f;
    }

    public void ResetAttack()
    {
        _attackTimer = 0f;
    }
}
