/*
 * Steers a 2D bullet toward a target on the Fish2D layer and reports fish hits by name to a
 * Lua-side object. Each frame it points the rigidbody's velocity straight at the target at the set
 * speed and drops the target once it leaves that layer. It then turns the bullet to face its
 * velocity.
 */
using UnityEngine;
using SimpleFramework;

public class ForBullet : MonoBehaviour {
	public float speed;
	public GameObject target; 
	Rigidbody2D myRigidbody;
	public string SendToLuaName;

	// Use this for initialization
	void Start () {
        // With no receiver name set, the name of the GameLua object in the scene is used.
        if (string.IsNullOrEmpty(SendToLuaName))
        {
            var luaScript = GameObject.FindObjectOfType<GameLua>();
            SendToLuaName = luaScript.gameObject.name;
        }

		myRigidbody = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () { 
		if (target != null) 
		{

			if (target.layer == LayerMask.NameToLayer("Fish2D")) 
			{
				Vector2 targetPos=new Vector2(target.transform.position.x,target.transform.position.y);
				Vector2 selfPos=new Vector2(transform.position.x,transform.position.y);
				Vector2 vVelocity=(targetPos-selfPos).normalized * speed;
				myRigidbody.velocity = vVelocity;
			} 
			else
			{
				target = null;
			}
		}

		if(myRigidbody.velocity != Vector2.zero)
		{
			transform.rotation = Quaternion.LookRotation(Vector3.forward,
				new Vector3(myRigidbody.velocity.x,myRigidbody.velocity.y,0).normalized);
		}
	}

	void OnTriggerEnter2D(Collider2D other) 
	{

		// While a target is set, only that fish counts as a hit; with no target, any Fish2D
		// collider does.
		if (target == null || target == other.gameObject) 
		{
			if(other.gameObject.layer == LayerMask.NameToLayer("Fish2D"))
			{

				TargetMiss ();
				Util.CallMethod(SendToLuaName, "OnTriggerEnter2D", name, other.name); //游戏管理器调用
			}
		}
	}

	void OnCollisionEnter2D(Collision2D other) 
	{
		TargetMiss ();
	}

	public void TargetMiss()
	{
		if (target != null) 
		{
			target = null;
		}
	}
}
