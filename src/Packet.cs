/*
 * Moves one spawned red packet and opens it when asked. Until it is opened, it falls along its own
 * down axis at speed and is recycled once it has moved well past the view. Opening disables its
 * collider, stops its motion and particles, plays a rotation tween, swaps in the opened sprite,
 * shows the amount, spawns a coin when the amount is not zero, fades out, and then recycles.
 */
using UnityEngine;
using System.Collections;

public class Packet : MonoBehaviour
{
    public float speed;
    public int money;
    public UILabel addCoin;
    public ParticleSystem ps;
    public Game_Coin kCoinPrefab;
    private bool isStop = false;
    // Update is called once per frame
    void Update()
    {
        if (isStop)
        {
            return;
        }
        transform.Translate(Vector3.down * Time.deltaTime * speed);

        Vector2 pos = UICamera.mainCamera.WorldToViewportPoint(transform.position);
        // Viewport -0.5 is half a screen beyond the left or bottom edge.
        if (pos.x < -0.5f || pos.y < -0.5f)
        {
            recycle();
        }
    }

    public void OpenPacket()
    {
        StartCoroutine(openPacket());
    }

    IEnumerator openPacket()
    {
        // Disabling the collider first keeps a second tap from hitting this packet again while it
        // opens.
        GetComponentInChildren<BoxCollider>().enabled = false;
        isStop = true;
        ps.Stop();

        TweenRotation tweenR = GetComponentInChildren<TweenRotation>();
        if (tweenR != null)
        {
            tweenR.from = transform.eulerAngles;
            // An angle above 90, such as 315 for a -45 tilt, gets target 360, so the packet turns
            // the short way back to upright.
            if (transform.eulerAngles.z > 90)
            {
                tweenR.to = new Vector3(0, 0, 360);
            }
            tweenR.PlayForward();
            yield return new WaitForSeconds(tweenR.duration);
        }

        UISprite sprite = GetComponentInChildren<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = "hong_bao_kai";
        }

        addCoin.text = "+" + money;
        addCoin.gameObject.SetActive(true);
        if (money != 0)
        {
            Vector3 v = transform.position;
            v.z = -21f;
            kCoinPrefab.Spawn(v);
        }
        TweenAlpha tweenA = GetComponentInChildren<TweenAlpha>();
        if (tweenA != null)
        {
            tweenA.PlayForward();
            yield return new WaitForSeconds(tweenA.duration + tweenA.delay);
        }

        recycle();
    }

    private void recycle()
    {
        // When the parent has exactly two children, Game_Packets.SetFinished is called before this
        // packet is recycled.
        if (transform.parent.childCount == 2)
        {
            Singleton<Game_Packets>.Instance.SetFinished();
        }

        gameObject.Recycle();
    }
}
