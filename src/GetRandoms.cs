using System.Collections.Generic;
using UnityEngine;

public class GetRandoms
{
    /// <summary>count different numbers from min to max (both included), in random order.</summary>
    public static int[] getRandoms(int count, int max, int min)
    {
        List<int> pool = new List<int>();
        for (int i = min; i <= max; i++)
        {
            pool.Add(i);
        }
        int[] result = new int[Mathf.Min(count, pool.Count)];
        for (int i = 0; i < result.Length; i++)
        {
            int index = Random.Range(0, pool.Count);
            result[i] = pool[index];
            pool.RemoveAt(index);
        }
        return result;
    }
}
