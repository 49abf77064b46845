/*
 * Returns its pooled object to the pool mTime seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class Game_FireEffect : MonoBehaviour
{

    public float mTime;

    void OnEnable()
    {
        StartCoroutine(waitRecycle(mTime));
    }

    IEnumerator waitRecycle(float _time)
    {
        yield return new WaitForSeconds(_time);

        gameObject.Recycle();
    }
}
