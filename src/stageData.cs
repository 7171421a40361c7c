/*
 * StageData is a ScriptableObject holding a list of StageInfo entries. Each entry describes one
 * stage: its target kind, preplaced knives and fruit, monsters, arrangement mode and rotation
 * timing.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageData : ScriptableObject
{
	public List<StageInfo> stageList = new List<StageInfo>();
}


[System.Serializable]
public class StageInfo
{
	public enum ObjArrangementWay
	{
		MANNAL,
		RANDOM
	}
	public enum StageType
	{
		NORMAL,
		BOSS
	}

	public int stageID;
	public StageType eStageType;
	public GameData.TargetType eTargetType;
	public int originKnifeInTarget;
	public int originFruitInTarget;
	public int rewardKnifeIndex = -1;

	public int targetKnife = 8;

	public ObjArrangementWay eObjArrangementWay = ObjArrangementWay.RANDOM;
	/// <summary>
	/// Each of these arrays has ten slots, whatever the matching count field holds.
	/// </summary>
	public int[] originKnifeAngle = new int[10];
	public int[] originFruitAngle = new int[10];

	public int monsterCount = 3;
	public int[] monsterAngle = new int[10];
	public Monster.MonsterType[] monsterTypes = new Monster.MonsterType[10];

	public int difficultLevel = 1;
	public float maxRollSpeed = 120f;
	public Vector2 stopTimeRange;
	public Vector2 rollTimeRange;
	/// <summary>
	/// The constructor runs after the field initializers, so a new instance gets monsterCount 0 and
	/// maxRollSpeed 180 rather than the declared 3 and 120.
	/// </summary>
	public StageInfo()
	{
		stageID = 0;
		monsterCount = 0;
		maxRollSpeed = 180f;
		rewardKnifeIndex = -1;
		difficultLevel = 1;
		stopTimeRange = new Vector2(1f, 3f);
		rollTimeRange = new Vector2(5f, 10f);
	}
}
