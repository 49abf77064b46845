using UnityEngine;
/// <summary>
/// Mirrors every SphereCollider on this object as a CircleCollider2D on the camera's near plane,
/// refreshed each frame.
/// </summary>
public class FishCollidersTo2D : MonoBehaviour
{
    public GameObject criclePrefab;
    SphereCollider[] sphereColliders;
    CircleCollider2D[] circleColliders;
    Camera MainCamera;
    void Start()
    {
        MainCamera = Camera.main;
        sphereColliders = GetComponents<SphereCollider>();
        circleColliders = new CircleCollider2D[sphereColliders.Length];
        //循环创建2D碰撞盒
        for (int i = 0; i < sphereColliders.Length; i++)
        {
            // One unparented circle per sphere, with the same index. If the prefab has no
            // CircleCollider2D, the slot stays null and is skipped.
            GameObject circle = Instantiate(criclePrefab);
            circleColliders.SetValue(circle.GetComponent<CircleCollider2D>(), i);
            // The circle tells the bullets that touch it which fish it stands for, and which part
            // (a king's weak point, BreakPoint, mirrors itself from a child of the fish).
            circle.name = name;
            Game_FishCollider link = circle.GetComponent<Game_FishCollider>();
            if (link != null)
            {
                link.gFish = GetComponentInParent<Game_Fish>();
            }
        }
    }

    // A part that hides (a weak point that closes) hides its circles with it.
    void OnEnable()
    {
        SetCircles(true);
    }

    void OnDisable()
    {
        SetCircles(false);
    }

    void SetCircles(bool active)
    {
        for (int i = 0; circleColliders != null && i < circleColliders.Length; i++)
        {
            if (circleColliders[i] != null)
            {
                circleColliders[i].gameObject.SetActive(active);
            }
        }
    }

    // The circles are not children of the fish, so they go with it here (a weak point never opened has none).
    void OnDestroy()
    {
        for (int i = 0; circleColliders != null && i < circleColliders.Length; i++)
        {
            if (circleColliders[i] != null)
            {
                Destroy(circleColliders[i].gameObject);
            }
        }
    }
    //求得一个平面的宽度
    float nearClipPlaneWidth()
    {
        // Half-height is near * tan(fov/2), and the result is 2 * halfHeight * aspect. Example:
        // near 0.3, fov 60 and 16:9 give about 0.616.
        float angle = MainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad;
        float aspect = MainCamera.aspect;
        float height = MainCamera.nearClipPlane * Mathf.Tan(angle);
        float width = height * aspect;
        Transform cameraPlane = MainCamera.transform;
        Vector3 v1 = Vector3.zero;
        //平面的顶点，左上为v1，右上为v2
        v1 = cameraPlane.position - cameraPlane.right * width;
        v1 += cameraPlane.up * height;
        v1 += cameraPlane.forward * MainCamera.nearClipPlane;
        Vector3 v2 = Vector3.zero;
        v2 = cameraPlane.position + cameraPlane.right * width;
        v2 += cameraPlane.up * height;
        v2 += cameraPlane.forward * MainCamera.nearClipPlane;
        return Vector3.Distance(v1, v2);
    }
    void Update()
    {
        Set2DColliders();
    }
    //将之前创建的2D碰撞盒设置
    void Set2DColliders()
    {
        for (int i = 0; i < sphereColliders.Length; i++)
        {
            //球心的位置（世界坐标）
            Vector3 center = transform.TransformPoint(sphereColliders[i].center);
            //球心的位置（屏幕坐标）
            Vector3 spherepos = MainCamera.WorldToScreenPoint(center);
            //球半径（世界坐标）
            float radius = transform.lossyScale.x * sphereColliders[i].radius;
            //球半径（近裁剪面）
            float nearRadius = radius * (MainCamera.nearClipPlane / (transform.position.z - MainCamera.transform.position.z));
            //更新2D碰撞盒的圆心和半径
            Vector3 nearPos = MainCamera.ScreenToWorldPoint(new Vector3(spherepos.x, spherepos.y, MainCamera.nearClipPlane));
            if (circleColliders[i] != null)
            {
                circleColliders[i].transform.position = nearPos;
                circleColliders[i].radius = nearRadius;
            }
        }
    }
}
