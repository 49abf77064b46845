/*
 * Boss fish that shows a death effect and, on explode, picks 15 to 20 random fish and reports them
 * as a bomb hit, but only for the shooting user or under NPC control; other clients get null. A
 * trigger listener fills collideFishs with distinct colliding fish, and recyleCollider sends that
 * list after a short wait before unhooking and recycling the collider object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_dianman : Game_Fish
{
    public GameObject dieEffect;
    public GameObject hitEffect;

    private List<Game_Fish> collideFishs = new List<Game_Fish>();

    public void hit()
    {

    }
    public void HitEffect(Vector3 pos)
    {
        Instantiate(hitEffect, pos, Quaternion.identity);
    }

	public List<Game_Fish> explode(string uid, BYMaster by)
    {
        Object.Instantiate(dieEffect, new Vector3(0, 1, 0),Quaternion.identity);
        if (!ZentezaUser.Instance.uid.Equals(uid) && !by.NpcControl)
        {
			return null;
        }
        // Integer Random.Range excludes its upper bound, so this yields 15 to 20.
        List<Game_Fish> fish = by.GetRandomFishList(Random.Range(15, 21));
        by.SendHitBomb(uid, name, fish);
		return fish;
    }

    private void OnTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish") && !other.name.Equals(name))
        {
            Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
            if (!collideFishs.Contains(fish))
            {
                collideFishs.Add(fish);
            }
        }
    }

    private IEnumerator recyleCollider(GameObject go, BYMaster by, string uid)
    {
        yield return new WaitForSeconds(0.2f);
        by.SendHitBomb(uid, name, collideFishs);
        // Unsubscribing before Recycle keeps the pooled collider from calling back into this boss
        // once reused.
        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
        go.Recycle();
    }
}
