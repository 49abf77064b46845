/*
 * On each enable, after Game_Bullet's Init, spawns a pooled triangular PolygonCollider2D at the
 * bullet's plane position and rotation. It names that collider by bulletID, tags it like the
 * bullet, subscribes to its trigger entries and schedules its recycle after stayTime.
 */
using UnityEngine;

//这个是烈火子弹的碰撞盒子在折射的
// 丽火的碰撞
public class bullet_fire : Game_Bullet
{
    GameObject PolygonCollider;

    public float interiorAngle = 0;		// 折射子弹拆成左右两个碰撞盒子，以此角度旋转形成扇形碰撞盒
    public float mLength = 0;

    protected void Awake()
    {
        PolygonCollider = PoolDefine.getPrefab("PolygonCollider");
    }

    protected void OnEnable()
    {
        Init();
        TriangleMode();
    }

    private void TriangleMode()
    {
        Vector3 vPos = WorldToPlane(transform.position);        // 世界坐标与显示平面坐标

        // Half of the far edge: mLength 10 and interiorAngle 90 give width 10 × tan 45° = 10, so
        // the far edge spans x −10..10 at y 10.
        float width = mLength * Mathf.Tan(interiorAngle * 0.5f * Mathf.Deg2Rad);

        Vector2 aVertex = new Vector2(-width, mLength);
        Vector2 bVertex = new Vector2(width, mLength);

        Vector2[] vPath = new Vector2[3];
        vPath[0] = aVertex;
        // The apex is at the collider's origin, that is the bullet's position, and the triangle
        // opens along local +y.
        vPath[1] = Vector2.zero;
        vPath[2] = bVertex;


        _specialCollider = ObjectPool.Spawn(PolygonCollider, vPos, Quaternion.Euler(transform.eulerAngles));
        _specialCollider.name = bulletID.ToString();

        _specialCollider.GetComponent<PolygonCollider2D>().SetPath(0, vPath);
        _specialCollider.tag = tag;
        _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnSpecialTriggerEnter2DListener;

        StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
    }


}
