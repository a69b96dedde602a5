/*
 * Holds scene references for up to three monsters in a fight and hands them out by index: pivots,
 * roots, loot dummies, attack animations and HP and attack fill bars. SetMonsterCount shows or
 * hides the extra bar groups and the rotate buttons. ShootProjectile fires the child IWeapon from
 * the first monster's Spawn dummy. ShootSpecialAttack tweens a spawned projectile to a point and
 * ties its end to BossSpecialAttackFinishedEvent.
 */
using TORVAVIO;

using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;

public class MonsterBoxView : MonoBehaviour
{
    [FromScene] public Transform[] monsterPrefabPivots;
    [FromScene] public Transform[] monsterRoots;
    [FromScene] public Transform monsterLootDummy;
    [FromScene] public Transform monsterLootDummy2;
    [FromScene] public Transform monsterLootDummy3;
    [FromScene] public Transform monsterLootDummyBis;
    [FromScene] public Transform monsterLootDummy2Bis;

    [FromScene] public MonsterAttack animAttack;
    [FromScene] public MonsterAttack animAttack2;
    [FromScene] public MonsterAttack animAttack3;
    [FromScene] public GameObject bars1;
    [FromScene] public GameObject bars2;
    [FromScene] public GameObject bars3;

    [FromScene] public Image hpFill1;
    [FromScene] public Image atkFill1;

    [FromScene] public Image hpFill2;
    [FromScene] public Image atkFill2;

    [FromScene] public Image hpFill3;
    [FromScene] public Image atkFill3;

    [FromScene] public GameObject buttonRotateClockwise;
    [FromScene] public GameObject buttonRotateCounterClockwise;

    [FromScene] public GameObject specialProjectilePrefab;

    /// <summary>
    /// bars1 is left as it is. A count of 1 hides bars2, bars3 and both rotate buttons; 2 shows
    /// bars2 and the buttons but not bars3; 3 shows all of them.
    /// </summary>
    public void SetMonsterCount(int count)
    {
        bars2.SetActive(count >= 2);
        bars3.SetActive(count >= 3);

        buttonRotateClockwise.SetActive(count >= 2);
        buttonRotateCounterClockwise.SetActive(count >= 2);
    }

    public void ShootProjectile()
    {
        // The spawn point is looked up under the first pivot only, and if no Spawn dummy is found
        // this transform is used instead.
        var pivotGenerator = Dummy.FindInChildren(monsterPrefabPivots[0], DummyID.Spawn);
        Transform pivot;
        if (pivotGenerator == null)
        {
            Debug.LogError(
                "Dummy is missing in the boss prefab. Add a 'Dummy' script where the projectile must come from.");
            pivot = transform;
        }
        else
        {
            pivot = pivotGenerator.transform;
        }

        // The first IWeapon found in the children shoots at the target of the first attack
        // animation.
        GetComponentInChildren<IWeapon>().Shoot(animAttack.target, pivot, transform);
    }

    public void ShootSpecialAttack(Vector3 destinationPosition)
    {
        float duration = CVarList.Get().specialProjectileDuration;
        var origin = Dummy.FindInChildren(monsterPrefabPivots[0], DummyID.Spawn).transform.position;

        //spawn the fireball and move it
        var projGo = Instantiate(specialProjectilePrefab);
        projGo.transform.position = origin;
        Game.Get().tweener.Position(projGo, destinationPosition, duration, 0);
        
        // The lifetime equals the tween duration from CVarList. OnSpecialAttackEnd, which sends
        // BossSpecialAttackFinishedEvent, is handed to a DestroyNotifier on the projectile.
        projGo.AddComponent<DestroyAfterTime>().lifetime = duration;
        projGo.AddComponent<DestroyNotifier>().SetListener(this.gameObject, OnSpecialAttackEnd);
    }

    void OnSpecialAttackEnd()
    {
        EventDispatcher.global.Send(new BossSpecialAttackFinishedEvent());
    }

    public Transform GetMonsterPivot(int index) { return monsterPrefabPivots[index]; }
    public Transform GetMonsterRoot(int index) { return monsterRoots[index]; }
    /// <summary>
    /// The Bis dummies are used only when the fight started with exactly two monsters, and index 2
    /// always gets monsterLootDummy3. For example, (1, 2) gives monsterLootDummy2Bis, (1, 3) gives
    /// monsterLootDummy2, and (5, 2) falls to the default, monsterLootDummyBis.
    /// </summary>
    public Transform GetMonsterLootDummy(int index, int monsterCountAtStart)
    {
        bool useBisDummies = monsterCountAtStart == 2;
        switch (index)
        {
            case 1:
                return useBisDummies ? monsterLootDummy2Bis : monsterLootDummy2;
            case 2:
                return monsterLootDummy3;
            default:
                return useBisDummies ? monsterLootDummyBis : monsterLootDummy;
        }
    }

    /// <summary>
    /// Indexes outside 0 to 2 fall back to the first monster's animation.
    /// </summary>
    public MonsterAttack GetMonsterAttackAnim(int index)
    {
        switch (index)
        {
            case 0:
                return animAttack;
            case 1:
                return animAttack2;
            case 2: 
                return animAttack3;
            default:
                return animAttack;
        }
    }

    /// <summary>
    /// Indexes 1 and 2 map to the second and third bars. Every other index, including 0 and
    /// negative values, updates the first bar.
    /// </summary>
    public void RefreshMonsterBar(int index, float lifeRatio, float attackRatio)
    {
        switch (index)
        {
            case 1:
                hpFill2.fillAmount = lifeRatio;
                atkFill2.fillAmount = attackRatio;
                break;
            case 2:
                hpFill3.fillAmount = lifeRatio;
                atkFill3.fillAmount = attackRatio;
                break;
            default:
                hpFill1.fillAmount = lifeRatio;
                atkFill1.fillAmount = attackRatio;
                break;
        }
    }
}
