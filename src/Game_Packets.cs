/*
 * Runs a red-packet rain on the UI. On start it sets the reward amounts for the current scene,
 * picks a random fall angle and spawn strip, and marks 20 spawn indices for the top reward and 30
 * for the middle one. It then spawns count packets one by one at random delays. Clicks or first
 * touches are ray-cast against the Packet layer to open packets. SetFinished, called from Packet,
 * fades the panel out and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_Packets : MonoBehaviour
{
    public UIRoot uiRoot;
    public Camera uiCamera;
    public Packet packetPrefab;
    public int count = 100;
    /// <summary>
    /// Number of reward tiers, and so the length of money.
    /// </summary>
    public readonly int type = 3;
    private float angle = -45f;
    public float angleMin = -60f;
    public float angleMax = 60f;
    private float randomMin, randomMax;

    public float delayMin = 0.1f;
    public float delayMax = 0.3f;
    public float speedMin = 5f;
    public float speedMax = 10f;
    public float scaleMin = 0.5f;
    public float scaleMax = 1.5f;
    private float kY;
    public TweenAlpha tweenA;

    //红包创建种类
    private int[] money;
    /// <summary>
    /// Spawn indices that receive money[2] and money[1]; every other index gets money[0].
    /// </summary>
    private ArrayList a20, a30;

    void Start()
    {
        // init and reset must both run before the coroutine, because it reads money, the spawn
        // strip, kY and the index lists.
        init();
        reset();
        StartCoroutine(SpwanPackets());
    }

    IEnumerator SpwanPackets()
    {
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(Random.Range(delayMin, delayMax));

            // The 100-unit margin keeps packets away from both ends of the strip.
            float x = Random.Range(randomMin + 100, randomMax - 100);
            Packet packet = packetPrefab.Spawn(transform);
            packet.transform.localPosition = new Vector3(x, kY, 0);
            packet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            packet.transform.localScale = Vector3.one * Random.Range(scaleMin, scaleMax);
            packet.speed = Random.Range(speedMin, speedMax);
            if (a20.Contains(i))
            {
                packet.money = money[2];
            }
            else if (a30.Contains(i))
            {
                packet.money = money[1];
            }
            else
            {
                packet.money = money[0];
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began))
        {
            // The mouse, which Unity also moves with the first touch, where no branch below applies.
            Vector3 position = Input.mousePosition;
            // On Windows and Android the position is taken explicitly; on other platforms the
            // mouse position set above is used.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                position = Input.mousePosition;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                position = Input.touches[0].position;
            }
             
            var ray = UICamera.mainCamera.ScreenPointToRay(position);
            RaycastHit hit;
            // Only colliders on the Packet layer within 100 units of the UI camera are hit.
            if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Packet")))
            {

                Packet packet = hit.transform.GetComponent<Packet>();
                if (packet != null)
                {
                    packet.OpenPacket();
                }
            }
        }
    }

    public void SetFinished()
    {
        tweenA.PlayReverse();
        // The object is destroyed only after the reversed fade has finished.
        tweenA.SetOnFinished(DestroySelf);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void init()
    {

        money = new int[type];

        // Global.mScene values 0, 1 and 2 select cases 1 to 3; any other value uses the same
        // amounts as case 1.
        switch (Global.mScene + 1)
        {
            case 1:
                money[0] = 0;
                money[1] = 20;
                money[2] = 100;
                break;
            case 2:
                money[0] = 0;
                money[1] = 50;
                money[2] = 150;
                break;
            case 3:
                money[0] = 0;
                money[1] = 100;
                money[2] = 200;
                break;
            default:
                money[0] = 0;
                money[1] = 20;
                money[2] = 100;
                break;
        }
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    private void reset()
    {
        uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        uiCamera = UICamera.mainCamera;

        float height = uiRoot.manualHeight;
        float width = height * uiCamera.aspect;
        angle = Random.Range(angleMin, angleMax);

        // A tilted packet drifts sideways by tan(angle)*height while it crosses the screen height,
        // so the strip is widened by that amount on one side. For example, height 720 and angle
        // -45 give offset 720, so the strip runs from -width/2 to width/2 + 720.
        float offset = Mathf.Tan(Mathf.Abs(angle) * Mathf.Deg2Rad) * height;
        if (angle < 0)
        {
            randomMin = -(width * 0.5f);
            randomMax = (width * 0.5f) + offset;
        }
        else
        {
            randomMin = -(width * 0.5f) - offset;
            randomMax = (width * 0.5f);
        }
        // Packets start 100 units above half the manual height, so they enter from above the
        // visible area.
        kY = height * 0.5f + 100;
        a20 = new ArrayList();
        a30 = new ArrayList();

        ArrayList indices = new ArrayList();
        for (int i = 0; i < count; i++)
        {
            indices.Add(i);
        }

        // Picks are drawn without replacement from the index pool, so the 20 and 30 chosen indices
        // never overlap; this needs count to be at least 50.
        for (int i = 0; i < 20; i++)
        {
            int pick = Random.Range(0, indices.Count);
            a20.Add(indices[pick]);
            indices.RemoveAt(pick);
        }


        for (int i = 0; i < 30; i++)
        {
            int pick = Random.Range(0, indices.Count);
            a30.Add(indices[pick]);
            indices.RemoveAt(pick);

        }


        tweenA.ResetToBeginning();
        tweenA.PlayForward();

    }
}
