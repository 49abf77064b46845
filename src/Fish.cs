/*
 * Places a fish on a path of points whose x and y are positions and whose z is a heading in
 * degrees. Move then steps along that path one point every 0.08 seconds and eases position and
 * rotation toward the next point each frame. BeCaptured removes the fish one second later.
 * FishType reads the type from a server array, using index 8 instead when index 1 holds 22.
 */
using UnityEngine;
using System.Collections;

public class Fish : MonoBehaviour
{

    private static readonly float MoveDelta = 0.08f;
    private static readonly float DeadDuration = 1f;

    public string id { get; set; }
    public int type { get; set; }

    private int offsetX { get; set; }
    private int offsetY { get; set; }

    private int pathType { get; set; }
    private int pathID { get; set; }
    private double pathDelay { get; set; }

    private int serverTime { get; set; }

    public bool item { get; set; }

    private Vector3[] mPath;
    private int mPathIndex = 0;

    private float mDelayTime = 0;
    private float mAngle = 0;
    private float mCurrentTime = 0;

    private Vector3 mMoveDir;
    private float mMoveAngle = 0;

    private bool isDead = false;

    void Start()
    {

        Vector3 pos = mPath[mPathIndex];
        // The depth is type * 10, so fish of different types sit on separate z layers. The point's
        // z becomes the starting rotation.
        this.transform.localPosition = new Vector3(pos.x + offsetX, pos.y + offsetY, type * 10);
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, pos.z));
        if (item)
        {
            // An item fish gets a child object loaded from resources. It is placed at local z 1,
            // one unit behind its parent.
            GameObject itemFish = Instantiate(Resources.Load("Fish/Fish22")) as GameObject;
            itemFish.transform.parent = transform;
            itemFish.transform.localScale = Vector3.one;
            itemFish.transform.localPosition = new Vector3(0, 0, 1);
        }
    }

    void Update()
    {
    }

    void Move()
    {
        mCurrentTime += Time.deltaTime;
        // mCurrentTime carries the leftover time past each 0.08 step into the next one, so steps
        // keep pace with real time when frames are uneven.
        if (mCurrentTime >= MoveDelta)
        {
            mCurrentTime -= MoveDelta;
            mPathIndex++;
            // Running past the end of the path and reaching a point equal to Vector3.zero are
            // handled the same way: both destroy the fish.
            Vector3 pos = (mPathIndex >= mPath.Length) ? Vector3.zero : mPath[mPathIndex];
            if (pos != Vector3.zero)
            {
                Vector3 prevPos = mPath[mPathIndex - 1];
                mMoveDir = new Vector3(pos.x - prevPos.x, pos.y - prevPos.y, 0);
                mMoveAngle = pos.z - prevPos.z;
                // If the heading difference is wider than half a turn, the fish snaps to the new
                // angle rather than turning. For example, going from z 350 to z 10 gives -340, so
                // the rotation is set straight to 10.
                if (mMoveAngle > 180 || mMoveAngle < -180)
                {
                    mMoveAngle = 0;
                    mAngle = pos.z;
                    this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, mAngle));
                }
                else
                {
                    mAngle = prevPos.z;
                }
            }
            else
            {
                Destroy(this.gameObject);
                return;
            }
        }

        // Moving by the step's delta divided by 0.08, times the frame time, covers the whole delta
        // in one step. For example, prev (0,0,10) to (4,2,30) moves 4 by 2 units and turns 20
        // degrees in 0.08 seconds.
        this.transform.localPosition += mMoveDir / MoveDelta * Time.deltaTime;
        if (mMoveAngle != 0)
        {
            mAngle += (mMoveAngle / MoveDelta * Time.deltaTime);
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, mAngle));
        }
    }

    public void BeCaptured()
    {
        isDead = true;
        StartCoroutine(DoCaptured());
    }

    IEnumerator DoCaptured()
    {
        while (true)
        {
            yield return new WaitForSeconds(DeadDuration);
            Destroy(this.gameObject);
            break;
        }
    }

    public static int FishType(JSONObject info)
    {
        // If index 1 holds 22, the fish type is taken from index 8 instead.
        int type = (int)info[1].n;
        if (type == 22)
        {
            type = (int)info[8].n;
        }
        return type;
    }
}
