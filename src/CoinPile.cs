/*
 * Plays a 20-unit rise and a fade on a coin pile once a pileCollider-tagged collider touches it or
 * Recycle is called. OnFinished hands the pile back to Game_Piles through RecyclePile. piles is
 * not serialized, so it must be set before either runs.
 */
using UnityEngine;

public class CoinPile : MonoBehaviour {
    [System.NonSerialized]
    public Game_Piles piles;
    public void OnFinished()
    {
        piles.RecyclePile(this);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("pileCollider"))
        {
            return;
        }
        Recycle();
    }

    public void Recycle()
    {
        // The pile is moved up to the parent of piles before checkChildCount runs.
        transform.parent = piles.transform.parent;
        piles.checkChildCount();

        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        Vector3 pos = transform.localPosition;
        tp.from = pos;
        pos.y += 20;
        tp.to = pos;
        tp.ResetToBeginning();
        tp.PlayForward();
        ta.ResetToBeginning();
        ta.PlayForward();
    }
}
