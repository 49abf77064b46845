/*
 * Bullet that flies toward a target fish or toward targetPos. Reaching a fish spawns a net;
 * reaching targetPos, or bouncing off an edge with Rebound set, spawns a collider if none exists
 * and the bullet has not exploded. explode hides the first child, sets a random cap of 1 to 3
 * fish, adds the struck fish and places a pooled 2D circle collider at the bullet's projected
 * position. Fish entering that circle join the shot until the cap is reached; after stayTime the
 * coroutine calls hit, raises OnDead, unhooks and recycles both collider and bullet.
 */
using System.Collections;
using UnityEngine;

public class bullet_normal_05 : bullet_normal
{
	// 弹道 召唤追击鱼终点
	public Vector3 targetPos;

	protected bool isArrive = false;

	// 震撼弹 爆炸标识
	protected bool isExplode = false;

	// 震慑弹 命中数量
	private int hitFishCount = 0;

	// 震慑弹 特效概率
	private float probability = 1f;

	public override void OnEnable()
	{
		base.OnEnable();
		// OnEnable runs again each time the pooled object is reused, so the arrival and explosion
		// flags and the child's visibility are reset here.
		isArrive = false;
		isExplode = false;
		transform.GetChild(0).gameObject.SetActive(true);
	}

	public override void Update()
	{
		Vector3 toPos = mCam.WorldToViewportPoint(transform.position);
		if (Rebound)
		{
			if (toPos.x > 1 && !LEFT)
			{
				transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
				Target = null;
				LEFT = !LEFT;
				if ((_collider == null && !isExplode))
				{
					SpawnCollider ();
				}
			}
			else if (toPos.x < 0 && LEFT)
			{
				transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
				Target = null;
				LEFT = !LEFT;
				if ((_collider == null && !isExplode))
				{
					SpawnCollider ();
				}
			}
			else if (toPos.y > 1 && TOP)
			{
				transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
				Target = null;
				TOP = !TOP;
				if ((_collider == null && !isExplode))
				{
					SpawnCollider ();
				}
			}
			else if (toPos.y < 0 && !TOP)
			{
				transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
				Target = null;
				TOP = !TOP;
				if ((_collider == null && !isExplode))
				{
					SpawnCollider ();
				}
			}
		}
		if (Target)
		{
			UpdateRotate();
		}

		UpdatePosition();
		if (Target != null && !isArrive) {
			Vector2 pao = mCam.WorldToScreenPoint (transform.position);
			Vector2 enemy = mCam.WorldToScreenPoint (Target.GetFishPos ());
			Vector2 dir = enemy - pao;
			if (dir.sqrMagnitude < shootRadius) {
				SpwanNet (Target);
				isArrive = true;
			}
		}
		//目标点
		if (!isArrive && Target == null) {
			Vector2 pao = mCam.WorldToScreenPoint (transform.position);
			Vector2 enemy = mCam.WorldToScreenPoint (targetPos);
			Vector2 dir = enemy - pao;
			if (dir.sqrMagnitude < shootRadius) {
				if (_collider == null && !isExplode) {
					SpawnCollider ();
				}
				isArrive = true;
			}

		}
	}

	//爆炸
	public void explode(Game_Fish gameFish)
	{
		isExplode = true;
		int range = 2;
		transform.GetChild(0).gameObject.SetActive (false);
		hitFishCount = Random.Range (1, 4);
		sBullet.AddFish (gameFish);

		GameObject go = ObjectPool.Spawn(meshCollider, mCam.transform);
		//NGUI 转 Pos
		Vector2 pos = WorldToPlane (transform.position);
		go.transform.position = pos;
		// The 3D sphere radius is scaled by near plane over depth from the camera to match the
		// plane, then doubled. Example: radius 0.5, near plane 0.3, depth 10 gives 0.5 × 0.3 / 10
		// = 0.015, doubled to 0.03.
		go.GetComponent<CircleCollider2D> ().radius = GetComponent<SphereCollider> ().radius * (mCam.nearClipPlane / (transform.position.z - mCam.transform.position.z)) * range;

		go.GetComponent<Game_TriggerCollider> ().TriggerEnter += OnFengcheTriggerEnter2DListener;
		StartCoroutine (RecycleCollider (go, stayTime));
	}
	private void OnFengcheTriggerEnter2DListener (GameObject e, Collider2D other)
	{
		if(other.CompareTag("Fish")) {
			Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
			float rand = Random.value;

			// The struck fish already counts toward hitFishCount, so a cap of 2 lets at most one
			// more fish join. Random.value never exceeds 1, so a probability of 1 passes every
			// candidate.
			if (!sBullet.ShootedFishs.Contains (fish.ID)
				&& sBullet.ShootedFishs.Count < hitFishCount
				&& rand <= probability)
			{
				sBullet.AddFish (fish);
			}
		}
	}
	private IEnumerator RecycleCollider (GameObject go, float time)
	{
		yield return new WaitForSeconds (time);
		hit ();
		if (OnDead != null) {
			OnDead ();
		}
		go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnFengcheTriggerEnter2DListener;
		go.Recycle();
		gameObject.Recycle();
	}
}
