/*
 * Slides a wave along world X to 4 over mTime seconds, after a one-second delay. Each frame it
 * keeps its child Game_TriggerCollider on the main camera's near plane, and it destroys every fish
 * whose collider it enters. When the slide ends, the wave destroys itself. If byMaster is set, it
 * then asks byMaster to spawn the path and fish stored by SetArrayInfo, so SetArrayInfo must run
 * before the tween completes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CutWave : MonoBehaviour
{
    public float mTime = 6f;

    public BYMaster byMaster;

    private int pathId;

    private List<JSONObject> fishes;

    public Mesh mesh;

    public Vector3 originPoint;

    //长度
    public float mLength;
    //宽度
    public float mWidth;

    public int vertices_count;

    public Vector3[] vertices;

    public int[] triangles;

    private Camera mCam;

    private Camera uCam;

    private Camera MeshCam;

    public UITexture mapTex;

    void Start()
    {
        mCam = Camera.main;
        uCam = UICamera.mainCamera;
        transform.DOMoveX(4f, mTime).SetDelay(1f).SetEase(Ease.Linear).OnComplete(itweenEnd);
        // The wave's trigger erases the fish it passes.
        GetComponentInChildren<Game_TriggerCollider>().TriggerEnter += OnTriggerEnterListener;
    }

    Vector3 WorldToPlane(Vector3 _worldPoint)
    {
        // Takes the point to the screen through the UI camera, then back to world space through
        // the main camera at its near-clip depth.
        Vector3 pos = uCam.WorldToScreenPoint(_worldPoint);
        pos.z = -mCam.transform.position.z;
        pos = mCam.ScreenToWorldPoint(pos + new Vector3(0, 0, mCam.nearClipPlane + mCam.transform.position.z));
        return pos;
    }

    void Update()
    {
        // The trigger follows the wave on the main camera's near plane, where the fish's circles are.
        GetComponentInChildren<Game_TriggerCollider>().transform.position = WorldToPlane(transform.position);
    }

    public void SetArrayInfo(int _pathid, List<JSONObject> _fishes)
    {
        pathId = _pathid;
        fishes = _fishes;
    }

    void itweenEnd()
    {
        // Destroy only takes effect at the end of the frame, so SpawnArray below still runs.
        Destroy(gameObject);
        if (byMaster != null)
        {
            byMaster.SpawnArray(pathId, fishes);
        }
    }
    //行进过程中擦除
    void OnTriggerEnterListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
            if (fish != null)
            {
                fish.DestroyObject(fish.gameObject);
            }
        }
    }
}
