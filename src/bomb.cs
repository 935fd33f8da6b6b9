/*
 * Runs a single projectile. Init picks a weighted random BombType, fades the sprite in and tweens
 * it toward a target at that type's speed while cycling its move frames. Attacked lowers hp, and
 * Blast plays the death frame then fades out. BombType keeps parallel per-type tables indexed by
 * type.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour 
{
	UISprite sprite;
	public BombType type;
	Vector3 pos;
	public Rect rect;
	bool blasted;

	float hp;

	public float time = 0.2f;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void Scale()
	{
		sprite.MakePixelPerfect();
	}

	public void Init(Vector3 pos, Vector3 to, Rect rect)
	{
		type = BombType.New();
		blasted = false;
		this.pos = pos;
		this.rect = rect;
		hp = type.HP();
		sprite = GetComponent<UISprite>();
		sprite.spriteName = type.IdleSprite();
		Scale();
		transform.localPosition = pos;
		GetComponent<UISprite>().alpha = 0f;
		GetComponent<TweenAlpha>().ResetToBeginning();
		GetComponent<TweenAlpha>().PlayForward();
		// Travel time is distance over speed. For example, a distance of 300 at speed 50 takes 6
		// s.
		StartCoroutine(ShootOut(to, Vector3.Distance(pos, to) / type.Speed()));
	}

	IEnumerator ShootOut(Vector3 to, float duration)
	{
		TweenPosition tp = GetComponent<TweenPosition>();
		tp.from = pos;
		tp.to = to;
		tp.duration = duration;
		tp.ResetToBeginning();
		tp.PlayForward();
		StartCoroutine("Move");
		while (tp.enabled)
			yield return null;
	}

	IEnumerator Move()
	{
		while (true)
		{
			string[] sprites = type.MoveSprites();
			foreach (string s in sprites)
			{
				sprite.spriteName = s;
				Scale();
				// Frames switch every time seconds, or every time/2 seconds when a type has more
				// than two frames. Every type here has one frame, so the full time applies.
				yield return new WaitForSeconds(sprites.Length > 2 ? time / 2 : time);	
			}
		}
	}

	public bool Attacked(float attHp)
	{
		hp -= attHp;
		// Death needs hp below zero. For example, hp 1 hit for 1 leaves 0, which does not count.
		return hp < 0f;
	}

	public void Blast()
	{
		blasted = true;
		StopCoroutine("Move");
		// Unity cannot start a coroutine on an inactive object, so the death animation is skipped
		// when the object is inactive.
		if (gameObject.activeInHierarchy)
			StartCoroutine("Die");
	}



	IEnumerator Die()
	{
		sprite.spriteName = type.DieSprite();
		GetComponent<TweenPosition>().enabled = false;
		Scale();
		yield return new WaitForSeconds(0.3f);
		// The fade-out reverses the same alpha tween that Init played forward.
		TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.PlayReverse();
		while (ta.enabled)
		{
			yield return null;
		}
	}
}

public class BombType
{
	public const int BOMB_MAX = 6;
	private static string[] 		_IdleSprite 	= { "90001_1", "90002_1", "90003_1", "90004_1", "90005_1", "90006_1" };
	private static string[][] 		_MoveSprite 	= { new string[]{ "90001_1" }, new string[]{ "90002_1" }, new string[]{ "90003_1" }, new string[]{ "90004_1" }, 
														new string[]{ "90005_1" }, new string[]{ "90006_1" } };
	private static string[] 		_DieSprite 		= { "90001_4", "90002_4", "90003_5", "90004_4",  "90005_5", "90006_5" };

	/// <summary>
	/// All tables are indexed by type 0 to 5, matching BOMB_MAX.
	/// </summary>
	private static float[]			_Speed			= { 50, 120, 70, 90, 50, 150 };
	private static float[] 			_HP 			= { 1, 1, 4, 6, 16, 8 };
	private static float[] 			_Hurt 			= { 1, 5, 3, 10, 25, 100 };
	private static int[] 			_weight 		= { 60, 30, 20, 20, 10, 5};

	public int type;

	public Vector2 collision = _Collision[0];

	private static Vector2[] 		_Collision 		= {	new Vector2( 20f, 20f ), new Vector2( 10f, 10f ), new Vector2( 20f, 20f), new Vector2( 20f, 80f ), 
														new Vector2(30f, 30f), new Vector2(15f, 15f) };

	public static BombType New()
	{
		BombType bt = new BombType();
		// Three types are available at first, plus one for each of mountains 2, 3 and 4 that is
		// passed, up to 6.
		int bombMax = 3;
		if (Factory.mountains.ContainsKey(2) && Factory.mountains[2].passed)
			bombMax++;
		if (Factory.mountains.ContainsKey(3) && Factory.mountains[3].passed)
			bombMax++;
		if (Factory.mountains.ContainsKey(4) && Factory.mountains[4].passed)
			bombMax++;
		//取权重
		int wMax = 0;
		for (int i = 0; i < bombMax && i < _weight.Length; i++)
			wMax += _weight[i];
		// Weighted pick. For example, with bombMax 4 the weights sum to 130; a roll of 95 passes
		// the running totals 60 and 90 and lands under 110, so type 2 is chosen.
		int roll = Random.Range(0, wMax);
		int picked = 0;
		wMax = 0;
		for (int i = 0; i < bombMax && i < _weight.Length; i++)
		{
			wMax += _weight[i];
			if (roll < wMax)
			{
				picked = i;
				break;
			}
		}
		bt.type = picked;
		bt.collision = _Collision[picked];
		return bt;
	}

	/// <summary>
	/// Each getter returns a fallback for an out-of-range type: empty, null, speed 0, or 1 for HP
	/// and Hurt.
	/// </summary>
	public string IdleSprite()
	{
		if (type >= 0 && type < BOMB_MAX)
			return _IdleSprite[type];
		return string.Empty;
	}

	public string[] MoveSprites()
	{
		if (type >= 0 && type < BOMB_MAX)
			return _MoveSprite[type];
		return null;
	}

	public string DieSprite()
	{
		if (type >= 0 && type < BOMB_MAX)
			return _DieSprite[type];
		return string.Empty;
	}

	public float Speed()
	{
		if (type >= 0 && type < BOMB_MAX)
			return _Speed[type];
		return 0;
	}

	public float HP()
	{
		if (type >= 0 && type < BOMB_MAX)
			return _HP[type];
		return 1;
	}

	public float Hurt()
	{
		if (type >= 0 && type < BOMB_MAX)
			return _Hurt[type];
		return 1;
	}
}
