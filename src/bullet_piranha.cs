/*
 * Piranha that swims and bounces inside the camera view, and hunts fish after an OnStart delay. It
 * locks onto the first on-screen fish within about 45 pixels that is not already in the gun's
 * piranhaAttackList, chases it, and sends a crazy hit for it about once a second until the fish
 * dies or leaves the view. Edge bounces happen only while it has no target. When lifetime runs
 * out, Recyle explodes it, sending six hit ids drawn from up to six on-screen fish within about 71
 * pixels, and returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class bullet_piranha : MonoBehaviour
{
	/// <summary>
	/// Compared with squared screen distance, so 2000 means a radius of about 45 pixels.
	/// </summary>
	private const float attackRadius = 2000;
	/// <summary>
	/// Measured against realtimeSinceStartup, so bites keep a one-second pace whatever the time
	/// scale is, unlike lifetime, which counts down with scaled deltaTime.
	/// </summary>
	private const float attackInterval = 1;

	public float mSpeed = 10;

	private float lifetime;
	private bool canAttack;

	private GameObject piranha_attack;
	private GameObject piranha_explode;

	private Game_Gun gun;

	/// <summary>
	/// Real time of the last bite or of locking on, so the first bite comes one interval after a
	/// target is picked.
	/// </summary>
	private float time;

	[HideInInspector]
	bool TOP;
	[HideInInspector]
	bool LEFT;

	private Camera mCam;

	private Game_Fish Target;

	private Animator ani;

	private void Start()
	{
		piranha_explode = PoolDefine.getPrefab("piranha_explode");
		piranha_attack = PoolDefine.getPrefab("piranha_attack");
		ani = GetComponentInChildren<Animator>();
	}

	public void OnStart(float _delay, float _lifetime, Game_Gun _gun)
	{
		gun = _gun;
		// Until SetState runs after _delay seconds, canAttack stays false and the piranha only
		// swims.
		Invoke("SetState", _delay);
		lifetime = _lifetime;
		AudioHelper.getInstance().PlayEffectSound("crazy_piranha_normal", true);
	}

	private void SetState()
	{
		canAttack = true;
	}

	private void OnEnable()
	{
			// LEFT and TOP follow the heading, so the first edge crossing reflects. z reads back
			// as 0 to 360; for example, 45 (up-left) gives LEFT and TOP both true.
			float angle = transform.eulerAngles.z;
			if (angle <= 180)
			{
				LEFT = true;
			}
			else
			{
				LEFT = false;
			}
			if (angle > 90 && angle < 270)
			{
				TOP = false;
			}
			else
			{
				TOP = true;
			}
			mCam = Camera.main;
		
	}

	private void Update()
	{
		if (Target != null && !Target.IsKilled)
		{
			UpdateRotate();
			// The fish is re-projected to 1 unit in front of the camera, so the chase stays on
			// that depth.
			Vector3 targetPos = worldToNine(Target.GetFishPos());
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * mSpeed);
			if (Time.realtimeSinceStartup - time > attackInterval)
			{
				List<int> hitFishs = new List<int>();
				hitFishs.Add(Target.ID);
				gun.mFishing.SendCrazyHit(gun.Uid,gun.Crazyid,hitFishs);
				EffectMananger.SpwanEffect(piranha_attack, worldToZero(Target.GetFishPos()), Quaternion.Euler(transform.eulerAngles));
				ani.SetTrigger("attack");
				AudioHelper.getInstance().PlayEffectSound("crazy_piranha_attack", true);
				time = Time.realtimeSinceStartup;
			}
			//增加，追逐的鱼不在屏幕内，就认为没有鱼需要追踪
			if(!Target.isViewInCam(1,1))
			{
				// After a target is lost, LEFT and TOP are recomputed from the chase heading, so
				// bouncing resumes in the right sense.
				Target = null;
				
				float angle = transform.eulerAngles.z;
				if (angle <= 180)
				{
					LEFT = true;
				}
				else
				{
					LEFT = false;
				}
				if (angle > 90 && angle < 270)
				{
					TOP = false;
				}
				else
				{
					TOP = true;
				}
			}
		}
		else
		{
			UpdatePosition();
			if (canAttack)
			{
				FindLatestFish();
			}
		}
		lifetime -= Time.deltaTime;
		if (lifetime < 0)
		{
			Recyle();
		}
	}

	private void UpdatePosition()
	{
		transform.Translate(Vector3.up * mSpeed * Time.deltaTime);

		Vector3 toPos = mCam.WorldToViewportPoint(transform.position);
		// Reflecting off forward negates z, which mirrors the heading left-right; adding −180
		// instead mirrors it top-bottom. Example: z 45 (up-left) at the top gives −225, which is
		// 135 (down-left); at the left edge it gives −45 (up-right).
		if (toPos.x > 1 && !LEFT)
		{
			transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
			LEFT = !LEFT;
		}
		else if (toPos.x < 0 && LEFT)
		{
			transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
			LEFT = !LEFT;
		}
		else if (toPos.y > 1 && TOP)
		{
			transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
			TOP = !TOP;
		}
		else if (toPos.y < 0 && !TOP)
		{
			transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
			TOP = !TOP;
		}

		// eulerAngles.z reads back as 0 to 360; as with the signed angle when chasing, only a
		// heading to the left (above 0 up to 180) flips the sprite.
		if (transform.eulerAngles.z > 0 && transform.eulerAngles.z <= 180)
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			transform.localScale = Vector3.one;
		}
	}

	private void UpdateRotate()
	{
		Vector3 Target_V3 = mCam.WorldToScreenPoint(Target.GetFishPos());
		Vector3 Bullet_V3 = mCam.WorldToScreenPoint(transform.position);
		Vector2 dir = Target_V3 - Bullet_V3;

		float angle = Vector2.Angle(dir, Vector2.right);
		angle -= 90.0f;

		if (Target_V3.y < Bullet_V3.y)
		{
			if (angle < 0)
			{
				angle = -(180 + angle);
			}
			else
			{
				angle = 180 - angle;
			}
		}

		transform.eulerAngles = new Vector3(0, 0, angle);

		// A positive angle means the target lies to the left, for example up-left gives 45 and
		// down-left 135, so the sprite is mirrored.
		if (angle > 0)
		{
			transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			transform.localScale = Vector3.one;
		}
	}

	//搜索最近的鱼
	private void FindLatestFish()
	{
		Game_Fish Latest = null;
		List<Game_Fish> fishList = gun.mFishing.FishList;
		// The first qualifying fish in list order is taken, not the nearest one.
		for (int i = 0, length = fishList.Count; i < length; i++)
		{
			Game_Fish fish = fishList[i];
			//增加这一段，检查鱼是否在屏幕内，不在屏幕内，不攻击
			if(!fish.isViewInCam(1,1))
			{
				continue;
			}
			
			Vector2 enemy = mCam.WorldToScreenPoint(fish.GetFishPos());
			Vector2 pao = mCam.WorldToScreenPoint(transform.position);
			Vector2 dir = enemy - pao;
			float distanceSqr = dir.sqrMagnitude;
			if (distanceSqr < attackRadius)
			{
				//自己追击的鱼不要
				if(gun.piranhaAttackList.Contains(fish))
					continue;
				
				Latest = fish;
				// Adding the fish to the gun's list makes other piranhas of the same gun skip it.
				gun.piranhaAttackList.Add(Latest);
				break;
			}
		}
		if (Latest != null)
		{
			time = Time.realtimeSinceStartup;
		}
		Target = Latest;
	}

	private void Recyle()
	{
		UIHelper.VibrateEffect();
		EffectMananger.SpwanEffect(piranha_explode, worldToZero(transform.position));
		explode();
		AudioHelper.getInstance().PlayEffectSound("crazy_piranha_explode", true);
		Target = null;
		canAttack = false;
		AudioSource audioSource = GetComponent<AudioSource>();
		if (audioSource != null)
		{
			Destroy(audioSource);
		}
		gameObject.Recycle();
	}
	/// <summary>
	/// Re-projects a world point through screen space to 10 units in front of the camera; the
	/// spawned effects are placed at that depth.
	/// </summary>
	private Vector3 worldToZero(Vector3 pos)
	{
		pos = mCam.WorldToScreenPoint(pos);
		pos.z = 10;
		pos = mCam.ScreenToWorldPoint(pos);
		return pos;
	}
	private Vector3 worldToNine(Vector3 pos)
	{
		pos = mCam.WorldToScreenPoint(pos);
		pos.z = 1;
		pos = mCam.ScreenToWorldPoint(pos);
		return pos;
	}
	private void explode()
	{
		int attackFishNum = 6;
		List<int> hitIds = new List<int>();
		List<Game_Fish> fishList = gun.mFishing.FishList;
		for (int i = 0, length = fishList.Count; i < length; i++)
		{
			Game_Fish fish = fishList[i];
			//增加这一段，检查鱼是否在屏幕内，不在屏幕内，不攻击
			if(!fish.isViewInCam(1,1))
			{
				continue;
			}
			
			Vector2 enemy = mCam.WorldToScreenPoint(fish.GetFishPos());
			Vector2 pao = mCam.WorldToScreenPoint(transform.position);
			Vector2 dir = enemy - pao;
			float distanceSqr = dir.sqrMagnitude;
			// 5000 squared pixels is a radius of about 71 pixels; the scan stops once six fish are
			// found.
			if (distanceSqr < 5000 && hitIds.Count < attackFishNum)
			{
				hitIds.Add(fish.ID);
				if(hitIds.Count >=attackFishNum)
					break;
			}
		}
		if (hitIds.Count > 0)
		{
			List<int> hitFishs = new List<int>();
			// Six ids are always sent, drawn with replacement; with two fish found, each may
			// appear several times.
			for (int i = 0; i < attackFishNum; i++)
			{
				int hitId = hitIds[Random.Range(0, hitIds.Count)];
				hitFishs.Add(hitId);
			}
			gun.mFishing.SendCrazyHit(gun.Uid, gun.Crazyid,hitFishs);
		}
	}
}
