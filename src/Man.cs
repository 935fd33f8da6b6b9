/*
 * Drives one pooled NGUI character. Init or InitShoot picks a ManType, sets the idle sprite and
 * scale, fades the character in, and then starts one behaviour chosen by status. Each behaviour is
 * a coroutine that points the shared TweenPosition at a new target and waits for it to finish.
 * Move cycles the walking frames, AutoMove wanders inside rect, and the exit routines hand the
 * object back through PersonPool.Push. Move and AutoMove are started by name so that they can be
 * stopped by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 游戏中的人物、敌人等带动画的object的控制
/// </summary>
public class Man : MonoBehaviour
{
	/// <summary>
	/// 状态
	/// </summary>
	public enum STATUS
	{
		无,
		飞出去,//ownerType是Game时
		出来就死掉,//ownertype是Game时
		正常出来,
		待机,
		随机移动,
		死亡,
		直线飞出,//ownerType是MountainBase时
	}

	/// <summary>
	/// Chooses which behaviour Init starts, and decides in OnEnable and OnDisable whether to resume
	/// wandering or return to the pool.
	/// </summary>
	public Man.STATUS status = Man.STATUS.无;
	private Vector3 pos;
	/// <summary>
	/// The bounds are read unusually: x is the left limit, width the right limit, y the upper y
	/// limit and height the lower y limit.
	/// </summary>
	public Rect rect = new Rect();//移动区域
	private UISprite sprite;

	public enum OwnerType
	{
		Game,//在game中用到的，比如射击目标
		Level,//在LevelSelect中用到的，不移动的
		MountainBase,//在山的基地中用到的人物
		Shoot,//射击画饼中用到的人物
	}
	public Man.OwnerType ownerType = Man.OwnerType.Game;
	/// <summary>
	/// 类型
	/// </summary>
	private ManType type;

	public float speed = 100f;//移动的速度
	public float time = 0.1f;//动画播放的速度

	private DIR dir = DIR.左;//方向

	//用于管理已显示的对象
	public static List<Man> mans = new List<Man>();

	private IEnumerator AppearThenDisappear()
	{
		PersonPool.Count--;
		TweenPosition tp = this.GetComponent<TweenPosition>();
		tp.from = pos;
		// Drifts up to 150 units sideways and downward over 0.8 s with the walking frames running,
		// then the man is pooled.
		tp.to = new Vector3(pos.x + UnityEngine.Random.Range(-150, 150), pos.y + UnityEngine.Random.Range(-120, -130), 0f);
		tp.duration = 0.8f;
		tp.ResetToBeginning();
		//设置方向
		SetDir(tp.to);
		tp.PlayForward();
		this.StartCoroutine("Move");
		while (tp.enabled)
		{
			yield return null;
		}
		this.status = Man.STATUS.无;
		PersonPool.Push(this.gameObject);
		PersonPool.Count++;
	}

	public IEnumerator Kill()
	{
		status = Man.STATUS.死亡;
		PersonPool.Count--;
		// Stops wandering first so AutoMove cannot retarget the shared TweenPosition during the
		// exit.
		this.StopCoroutine("AutoMove");

		TweenPosition tp = this.GetComponent<TweenPosition>();
		tp.from = this.transform.localPosition;
		// Leaves past a random screen edge by 50 units. Duration is distance / speed, so 500 units
		// at speed 100 take 5 s.
		tp.to = new Vector3(UnityEngine.Random.Range(0, 2) == 0 ? Util.Width + 50 : -Util.Width - 50, tp.from.y + UnityEngine.Random.Range(-10, 10), 0f);
		tp.duration = Vector3.Distance(tp.from, tp.to) / speed;
		tp.ResetToBeginning();
		tp.PlayForward();
		while (tp.enabled)
		{
			yield return null;
		}
		this.status = Man.STATUS.无;
		PersonPool.Push(this.gameObject);
		PersonPool.Count++;
	}

	public void InitShoot(Vector3 pos, Vector3 to, float duration, Rect rect, int manType)
	{
		type = ManType.New(Factory.TotalOpen, ownerType, manType);
		this.status = Man.STATUS.直线飞出;
		this.pos = pos;
		this.rect = rect;
		this.sprite = this.GetComponent<UISprite>();
		this.sprite.spriteName = this.type.IdleSprite();
		Scale();
		this.transform.localPosition = pos;
		//播放透明动画
		this.GetComponent<UISprite>().alpha = 0f;
		this.GetComponent<TweenAlpha>().ResetToBeginning();
		this.GetComponent<TweenAlpha>().PlayForward();

		// Unlike Init, this always takes the straight shot path and never joins mans.
		this.StartCoroutine(ShootOut(to, duration));
	}


	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="pos">出现的位置</param>
	/// <param name="status">出现的状态，不传默认为正常出来</param>
	/// <param name="manType">类型，-1为随机</param>
	public void Init(Vector3 pos, Rect rect, Man.STATUS status = Man.STATUS.正常出来, int manType = -1)
	{
		type = ManType.New(Factory.TotalOpen, ownerType, manType);
		this.status = status;
		this.pos = pos;
		this.rect = rect;
		this.sprite = this.GetComponent<UISprite>();
		this.sprite.spriteName = this.type.IdleSprite();
		Scale();
		this.transform.localPosition = pos;
		//播放透明动画
		this.GetComponent<UISprite>().alpha = 0f;
		this.GetComponent<TweenAlpha>().ResetToBeginning();
		this.GetComponent<TweenAlpha>().PlayForward();

		if (status == Man.STATUS.出来就死掉)//出来就死掉
		{
			StartCoroutine(AppearThenDisappear());
		}
		else if (status == Man.STATUS.飞出去)//飞出去
		{
			StartCoroutine(FlyOut());
		}
		else
		{
			if (!mans.Contains(this))
			{
				mans.Add(this);
			}
			TweenPosition tp = this.GetComponent<TweenPosition>();
			tp.from = pos;
			// A short step down from the spawn point at a constant 160 units per second, so a
			// 320-unit step lasts 2 s.
			tp.to = new Vector3(pos.x + UnityEngine.Random.Range(-300, 300), pos.y + UnityEngine.Random.Range(-60, -200), 0f);//移动一点位置
			tp.duration = Vector3.Distance(tp.from, tp.to) / 160f;//速度恒定

			tp.ResetToBeginning();
			this.StartCoroutine("Move");
			// Only Game men actually slide here; the others play walking frames in place until
			// AutoMove moves them.
			if (this.ownerType == OwnerType.Game)
			{
				tp.PlayForward();
			}

			//设置方向
			SetDir(tp.to);

			// Stopping before starting keeps a single AutoMove loop when Init runs again on a
			// reused object.
			this.StopCoroutine("AutoMove");
			this.StartCoroutine("AutoMove");
		}
	}

	void OnEnable()
	{
		// Disabling the object halts its coroutines, so a re-enabled wandering man restarts
		// AutoMove here.
		if (this.status == Man.STATUS.正常出来)
		{
			this.StopCoroutine("AutoMove");
			this.StartCoroutine("AutoMove");
		}
	}

	void OnDisable()
	{
		if (this.status == Man.STATUS.出来就死掉 || this.status == Man.STATUS.死亡 || this.status == Man.STATUS.飞出去)
		{
			// An object disabled during an exit loses its exit coroutine, so it is pooled here
			// instead.
			PersonPool.Push(this.gameObject);
			PersonPool.Count++;
		}
		else if (this.status == Man.STATUS.直线飞出)
		{

		}
	}

	public void Stop()
	{
		if (status == Man.STATUS.直线飞出)
		{
			this.StopCoroutine("Move");
		}
	}

	private void SetDir(Vector3 to)
	{
		Vector3 now = this.transform.localPosition;
		// Moving right mirrors the sprite with a negative x scale; any other direction restores
		// it.
		if (to.x > now.x)
		{
			dir = DIR.右;
			this.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		else
		{
			dir = DIR.左;
			this.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// 根据类型进行缩放
	/// </summary>
	private void Scale()
	{
		sprite.MakePixelPerfect();
		// Runs after every sprite change because MakePixelPerfect resets the size. COMMON men off
		// the shot path are enlarged 1.3x, so 100x80 becomes 130x104.
		if (type.type == ManType.COMMON && status != Man.STATUS.直线飞出)
		{
			sprite.width = (int)(sprite.width * 1.3f);
			sprite.height = (int)(sprite.height * 1.3f);
		}
	}

	public void UpdateDepth()
	{
		if (this.sprite != null)
		{
			// Depth is the negated y, so a man at y -200 (depth 200) draws over one at y -100
			// (depth 100).
			this.sprite.depth = -(int)this.transform.localPosition.y;
		}
	}

	private IEnumerator ShootOut(Vector3 to, float duration)
	{
		TweenPosition tp = this.GetComponent<TweenPosition>();
		tp.from = pos;
		tp.to = to;
		tp.duration = duration;
		tp.ResetToBeginning();
		tp.PlayForward();
		this.StartCoroutine("Move");
		while (tp.enabled)
		{
			yield return null;
		}
		// Ends in 无 without pooling the object or touching PersonPool.Count.
		status = Man.STATUS.无;
	}

	private IEnumerator FlyOut()
	{
		PersonPool.Count--;
		TweenPosition tp = this.GetComponent<TweenPosition>();
		tp.from = pos;
		// Flies 200 units past a random screen edge and 250 to 450 units down.
		tp.to = new Vector3(UnityEngine.Random.Range(0, 2) == 0 ? Util.Width + 200 : -Util.Width - 200, pos.y + UnityEngine.Random.Range(-250, -450), 0f);
		tp.duration = Vector3.Distance(tp.from, tp.to) / 160f;//速度恒定
		tp.ResetToBeginning();
		tp.PlayForward();
		this.StartCoroutine("Move");
		while (tp.enabled)
		{
			yield return null;
		}

		this.status = Man.STATUS.无;
		PersonPool.Push(this.gameObject);
		PersonPool.Count++;
	}


	/// <summary>
	/// 自动移动
	/// </summary>
	/// <returns></returns>
	private IEnumerator AutoMove()
	{
		TweenPosition tp = this.GetComponent<TweenPosition>();
		while (true)
		{
			// Random.Range(0, 2) returns 0 or 1, so half of all rounds only idle for 0.3 to 2 s.
			if (UnityEngine.Random.Range(0, 2) == 0)//50%的概率走动
			{
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 2f));
				continue;
			}
			Vector3 now = this.transform.localPosition;
			Vector3 to = now + new Vector3(UnityEngine.Random.Range(-200, 200), UnityEngine.Random.Range(-60, 50));
			// Keeps y at least 10 below the upper bound and no lower than the lower bound; with
			// rect.y 100, a target y of 120 becomes 90.
			if (to.y >= rect.y)
			{
				to = new Vector3(to.x, rect.y - 10f, 0f);
			}
			if (to.y <= rect.height)
			{
				to = new Vector3(to.x, rect.height, 0f);
			}
			// Only non-Game men are held inside the x bounds.
			if (ownerType != OwnerType.Game)
			{
				if (to.x < rect.x)
				{
					to = new Vector3(rect.x, to.y, 0f);
				}
				if (to.x > rect.width)
				{
					to = new Vector3(rect.width, to.y, 0f);
				}
			}

			tp.from = now;
			tp.to = to;
			tp.duration = Vector3.Distance(now, to) / speed;//速度恒定
			tp.ResetToBeginning();
			tp.PlayForward();

			//设置方向
			SetDir(tp.to);

			this.StartCoroutine("Move");
			while (tp.enabled)
			{
				yield return null;
			}
			this.StopCoroutine("Move");
			sprite.spriteName = this.type.IdleSprite();
			Scale();
			if (ownerType == OwnerType.Game)
			{
				// A Game man whose step ended 40 units past an x bound, at the upper bound, or
				// within 5 units of the lower bound dies instead of idling.
				if (to.x <= rect.x - 40f || to.x >= rect.width + 40f || to.y >= rect.y || to.y <= rect.height + 5f)
				{
					StartCoroutine(Die());
					yield break;
				}
			}
			yield return new WaitForSeconds(this.type.IdleTime());
		}
	}

	/// <summary>
	/// 移动动画
	/// </summary>
	/// <returns></returns>
	private IEnumerator Move()
	{
		while (true)
		{
			string[] sprites = type.MoveSprites();
			foreach (string s in sprites)
			{
				sprite.spriteName = s;
				Scale();
				// With more than two frames, each frame lasts time / 2, which is 0.05 s at the
				// default 0.1.
				yield return new WaitForSeconds(sprites.Length > 2 ? (time / 2) : time);
			}
		}
	}


	private IEnumerator Die()
	{
		if (this.ownerType != OwnerType.Game)
		{
			Debug.LogError("不应该走到这里来啊");
		}
		sprite.spriteName = this.type.DieSprite();
		Scale();
		yield return new WaitForSeconds(1f);
		TweenAlpha ta = this.GetComponent<TweenAlpha>();
		ta.PlayReverse();

		TweenPosition tp = this.GetComponent<TweenPosition>();
		tp.from = this.transform.localPosition;
		tp.to = new Vector3(tp.from.x, tp.from.y - 200);
		// The drop reuses the fade's duration so that both end together.
		tp.duration = ta.duration;
		tp.ResetToBeginning();
		tp.PlayForward();

		TweenRotation tr = this.GetComponent<TweenRotation>();
		tr.ResetToBeginning();
		tr.PlayForward();

		while (ta.enabled || tp.enabled || tr.enabled)
		{
			yield return null;
		}
		// The rotation is reset before pooling so a reused object starts from the tween's initial
		// angle.
		tr.ResetToBeginning();
		PersonPool.Push(this.gameObject);
	}

	public ManType GetManType()
	{
		return type;
	}
}
