/*
 * Spinning launcher with three barrels. Once OnStart binds a gun, it fires one pooled bullet from
 * each barrel every interval seconds of real time while the gun stays in crazy mode. When crazy
 * mode ends, it drops the gun, plays the show animation backwards and recycles itself after that
 * clip's length. The base and pPlane5 keep rotating even with no gun.
 */
using UnityEngine;

public class crazy_launcher : MonoBehaviour
{
	public float rSpeed = 1f;       //旋转速度
	public float interval = 0.5f;   //射击间隔

	private float time;
	private Animation pan_ani;
	private Animation[] pao_ani;
	private Transform[] firePoint;

	private GameObject bulletPrefab;

	private Game_Gun gun;
	private Transform plane5;

	void Start()
	{
		pan_ani = transform.FindChild("A").GetComponent<Animation>();
		plane5 = transform.FindChild("A/pPlane5");
		pao_ani = new Animation[3];
		firePoint = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			Transform tf = transform.FindChild("pao" + (i + 1));
			pao_ani[i] = tf.GetComponent<Animation>();
			firePoint[i] = tf.FindChild("firePoint");
		}

		bulletPrefab = PoolDefine.getPrefab("shandianqiu_bullet");
	}
	void Update()
	{
		transform.Rotate(Vector3.forward, Time.deltaTime * rSpeed);
		plane5.Rotate(Vector3.up, Time.deltaTime * rSpeed*2);
        if (gun == null)
        {
            return;
        }
		if (gun.isCrazy)
		{
			if (Time.realtimeSinceStartup - time > interval)
			{
				Attack();
				time = Time.realtimeSinceStartup;
			}
		}
		else
		{
			// Clearing gun first makes later Updates return early, so the reverse animation and
			// the Invoke start only once.
			gun = null;
			PlayAni(true);
			Invoke("Recyle", pan_ani["show"].length);
		}
	}

	private void Attack()
	{
		for (int i = 0; i < 3; i++)
		{
			
			pao_ani[i].Play("attack");
			// Fire points are converted from UI to world space through the gun, and each bullet
			// takes the gun's sBullet().
			Game_Bullet gameBullet = bulletPrefab.Spawn(gun.UIToWorld(firePoint[i].position), firePoint[i].rotation).GetComponent<Game_Bullet>();
			gameBullet.sBullet = gun.sBullet();
		}
		AudioHelper.getInstance().PlayEffectSound("sound_shandianqiu_bullet", true);
	}

	public void OnStart(Game_Gun gameGun)
	{
		time = Time.realtimeSinceStartup;
		gun = gameGun;
		PlayAni();
	}

	private void Recyle()
	{
		gameObject.Recycle();
	}

	private void PlayAni(bool isBack = false)
	{
		float normalizedTime = 0f;
		float speed = 1f;
		if (isBack)
		{
			// Starting at normalized time 1 with speed −1 plays the clip backwards from its end.
			normalizedTime = 1f;
			speed = -1f;
		}
		pan_ani["show"].normalizedTime = normalizedTime;
		pan_ani["show"].speed = speed;
		pan_ani.Play("show");
		for (int i = 0; i < 3; i++)
		{
			pao_ani[i]["show"].normalizedTime = normalizedTime;
			pao_ani[i]["show"].speed = speed;
			pao_ani[i].Play("show");
		}
	}
}
