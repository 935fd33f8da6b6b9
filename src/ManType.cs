/*
 * Picks the kind of one Man and answers kind-dependent questions about it. New sets type and its
 * collision offset: Level-owned Men stay COMMON, a non-negative type is taken as given, and
 * otherwise a roll picks the type, with more types possible as openCount grows. The sprite and
 * idle-time methods switch on that type and fall back to an empty name, null frames or zero for
 * codes outside 0–4.
 */
using UnityEngine;

public class ManType {
	
	public const int COMMON = 0;
	public const int BIG = 1;
	public const int QUN = 2;
	public const int DOG = 3;
	public const int BUSS = 4;

	//阻塞点位置偏移量
	private static Vector2[] _Collision = new Vector2[]{new Vector2(20, 40),
		new Vector2(30, 50),
		new Vector2(140, 60),
		new Vector2(60, 10),
		new Vector2(130, 70)};
	public Vector2 collision = _Collision[0];
	
	public int type;
	
	public static ManType New(int openCount, Man.OwnerType ownerType,int type){
		ManType mt = new ManType();
		if(ownerType == Man.OwnerType.Level)
			return mt;

		// An explicit type must be 0–4 because it indexes _Collision directly; BUSS only comes
		// from here, since no random branch below assigns it.
		if (type >= 0) {
			mt.type = type;
			mt.collision = _Collision [mt.type];
			return mt;
		}
		// Range(0, 5) yields 0–4. Below 5 only roll 1 gives BIG (1 in 5); at 5–8 BIG and QUN take
		// 1 in 5 each; above 8 BIG, QUN and DOG take 1 in 5 each; every other roll stays COMMON.
		int rand = UnityEngine.Random.Range(0, 5);
		if (openCount < 5) {
			if (rand == 1) {
				mt.type = ManType.BIG;
			}
			mt.collision = _Collision[mt.type];
		}else if (openCount <= 8) {
			if (rand == 0) {
				mt.type = BIG;
			} else if (rand == 1) {
				mt.type = QUN;
			}
			mt.collision = _Collision[mt.type];
		} else {
			if (rand == 0) {
				mt.type = BIG;
			} else if (rand == 1) {
				mt.type = QUN;
			} else if (rand == 2) {
				mt.type = DOG;
			}
			mt.collision = _Collision[mt.type];
		}
		return mt;
	}
	
	public string IdleSprite() {
		switch (type) {
		case COMMON:
			return "30000_1";
		case BIG:
			return "30003_1";
		case QUN:
			return "30100_1";
		case DOG:
			return "30200_1";
		case BUSS:
			return "30300_1";
		}
		return string.Empty;
	}
	
	public string[] MoveSprites() {
		switch (type) {
		case COMMON:
			return new string[]{"30002_1", "30002_2", "30002_3", "30002_4"
				};
		case BIG:
			return new string[]{"30003_2", "30003_1"};
		case QUN:
			return new string[]{"30100_2", "30100_1"};
		case DOG:
			return new string[]{"30200_2", "30200_1"};
		case BUSS:
			return new string[]{"30300_2", "30300_1"};
		}
		return null;
	}

	public string DieSprite() {
		switch (type) {
		case COMMON:
			return "30001_1";
		case BIG:
			return "30004_1";
		case QUN:
			return "30100_3";
		case DOG:
			return "30200_3";
		case BUSS:
			return "30300_3";
		}
		return string.Empty;
	}

	public float IdleTime() {
		switch (type) {
		case COMMON:
			return UnityEngine.Random.Range(0.3f, 2f);
		case BIG:
			return UnityEngine.Random.Range(1f, 2f);
		case QUN:
			return UnityEngine.Random.Range(4f, 8f);
		case DOG:
			return UnityEngine.Random.Range(2f, 4f);
		case BUSS:
			return UnityEngine.Random.Range(8f, 16f);
		}
		return 0;
	}
}
