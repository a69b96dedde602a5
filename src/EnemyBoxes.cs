/*
 * A view grouping the scene-bound monster, boss and chest box views.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBoxes : View
{
	[TORVAVIO.FromScene]
	public MonsterBoxView monsterView;

	[TORVAVIO.FromScene]
	public MonsterBoxView bossView;

	[TORVAVIO.FromScene]
	public ChestBoxView chestView;
}
