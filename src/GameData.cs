/*
 * Holds shared constants: object and target kinds, the target radius, fixed angle slots, scene
 * positions, life and knife counts, and store links. Its two static methods turn a TargetType into
 * asset names. GetSkinName builds "target_" plus the enum's integer value. GetDestroyAnimation
 * gives every normal target one shared name, while each boss returns the same name as its skin.
 * The static Vector3 and List fields are mutable and shared by every caller, so a change made by
 * one caller is seen by all.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{

	public enum ObjType
	{
		TATGET,
		FRUIT,
		ORIGIN_KNIFE,
		PLAYER_KNIFE,
		MONSTER
	};
	/// <summary>
	/// The underlying values run from 0 to 34, with normal entries at 0 to 11 and boss entries at
	/// 12 to 34. GetSkinName and GetDestroyAnimation both rely on this numbering.
	/// </summary>
	public enum TargetType
	{
		NROMAL_TARGET_0,
		NROMAL_TARGET_1,
		NROMAL_TARGET_2,
		NROMAL_TARGET_3,
		NROMAL_TARGET_4,
		NROMAL_TARGET_5,
		NROMAL_TARGET_6,
		NROMAL_TARGET_7,
		NROMAL_TARGET_8,
		NROMAL_TARGET_9,
		NROMAL_TARGET_10,
		NROMAL_TARGET_11,
		BOSS_TARGET_12,
		BOSS_TARGET_13,
		BOSS_TARGET_14,
		BOSS_TARGET_15,
		BOSS_TARGET_16,
		BOSS_TARGET_17,
		BOSS_TARGET_18,
		BOSS_TARGET_19,
		BOSS_TARGET_20,
		BOSS_TARGET_21,
		BOSS_TARGET_22,
		BOSS_TARGET_23,
		BOSS_TARGET_24,
		BOSS_TARGET_25,
		BOSS_TARGET_26,
		BOSS_TARGET_27,
		BOSS_TARGET_28,
		BOSS_TARGET_29,
		BOSS_TARGET_30,
		BOSS_TARGET_31,
		BOSS_TARGET_32,
		BOSS_TARGET_33,
		BOSS_TARGET_34
	};
	public const float targetRadius = 3.5f;

	/// <summary>
	/// Eighteen angles in 20-degree steps from 0 to 340 cover a full turn without repeating 0 as
	/// 360.
	/// </summary>
	public static List<int> angleBetween = new List<int>() { 0, 20, 40, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280, 300, 320, 340 };

	public static Vector3 targetPos = new Vector3(0, 4.2f, 0);
	public static Vector3 knifeReadyPos = new Vector3(0, -8.5f, 0);
	/// <summary>
	/// This position sits 3.5 units lower on y than knifeReadyPos.
	/// </summary>
	public static Vector3 knifeAppearPos = new Vector3(0, -12, 0);

	public static Vector3 dustPos = new Vector3(0, -3.75f, 0);


	public const int startLife = 3;
	public const int adVideoGetLife = 2;
	public const int getLifeFruitCount = 8;
	public const int normalKnifeCount = 8;
	public const int totalKnifeCount = 20;

	public const int normalTargetCount = 4;
	public const int boosTargetCount = 6;

	public const string androidUrl = "https://play.google.com/store/apps/details?id=com.IxtaTix.KnifeMaster.GooglePlay";
	public const string iphoneUrl = "";		
	
	public static string GetSkinName(TargetType eType)
	{
		// The enum is cast to int, so BOSS_TARGET_12 gives "target_12" and NROMAL_TARGET_3 gives
		// "target_3". A value cast into the enum that matches no member still yields a name.
		return "target_" + (int)eType;
	}

	public static string GetDestroyAnimation(TargetType eType)
	{
		switch (eType)
		{
			// All twelve normal targets share one destroy animation name.
			case TargetType.NROMAL_TARGET_0: case TargetType.NROMAL_TARGET_1: case TargetType.NROMAL_TARGET_2: case TargetType.NROMAL_TARGET_3: case TargetType.NROMAL_TARGET_4: case TargetType.NROMAL_TARGET_5: case TargetType.NROMAL_TARGET_6: case TargetType.NROMAL_TARGET_7: case TargetType.NROMAL_TARGET_8: case TargetType.NROMAL_TARGET_9: case TargetType.NROMAL_TARGET_10: case TargetType.NROMAL_TARGET_11:
				return "destroy2";
			// Each boss case returns the same string that GetSkinName builds for that value.
			case TargetType.BOSS_TARGET_12:
				return "target_12";
			case TargetType.BOSS_TARGET_13:
				return "target_13";
			case TargetType.BOSS_TARGET_14:
				return "target_14";
			case TargetType.BOSS_TARGET_15:
				return "target_15";
			case TargetType.BOSS_TARGET_16:
				return "target_16";
			case TargetType.BOSS_TARGET_17:
				return "target_17";
			case TargetType.BOSS_TARGET_18:
				return "target_18";
			case TargetType.BOSS_TARGET_19:
				return "target_19";
			case TargetType.BOSS_TARGET_20:
				return "target_20";
			case TargetType.BOSS_TARGET_21:
				return "target_21";
			case TargetType.BOSS_TARGET_22:
				return "target_22";
			case TargetType.BOSS_TARGET_23:
				return "target_23";
			case TargetType.BOSS_TARGET_24:
				return "target_24";
			case TargetType.BOSS_TARGET_25:
				return "target_25";
			case TargetType.BOSS_TARGET_26:
				return "target_26";
			case TargetType.BOSS_TARGET_27:
				return "target_27";
			case TargetType.BOSS_TARGET_28:
				return "target_28";
			case TargetType.BOSS_TARGET_29:
				return "target_29";
			case TargetType.BOSS_TARGET_30:
				return "target_30";
			case TargetType.BOSS_TARGET_31:
				return "target_31";
			case TargetType.BOSS_TARGET_32:
				return "target_32";
			case TargetType.BOSS_TARGET_33:
				return "target_33";
			case TargetType.BOSS_TARGET_34:
				return "target_34";
			// This case is reached only for integer values cast into TargetType that match no
			// member.
			default:
				return string.Empty;
		}
	}
}
