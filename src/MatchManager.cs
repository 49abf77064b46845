using System.Collections.Generic;
using UnityEngine;

/// <summary>The match mode's state: the ranking, the player's own rank, the award and the countdowns.</summary>
public class MatchManager : MonoBehaviour
{
    public class Rank
    {
        public string nickname;
        public int level;
        public int point;
    }

    public SortedDictionary<int, Rank> ranks = new SortedDictionary<int, Rank>();
    public int selfPoint;
    public int selfCount;
    public int awardRank;
    public string award;
    public int unitgrowTime;
    public int baseEntryIntegral;
    public float countDown;

    public void SetNewRanks(string nickname, int level, int point, int rank)
    {
        ranks[rank] = new Rank { nickname = nickname, level = level, point = point };
    }

    public void SetSelfRank(int point, int count)
    {
        selfPoint = point;
        selfCount = count;
    }

    public void ShowMatchAwardPanel(int rank, string award)
    {
        awardRank = rank;
        this.award = award;
    }

    public void Unitgrow(int time, int baseEntryIntegral)
    {
        unitgrowTime = time;
        this.baseEntryIntegral = baseEntryIntegral;
    }

    /// <summary>Counts down the time left of the match's second stage.</summary>
    public void StartMatchCountDown()
    {
        countDown = Match_Global.leftTime;
    }

    void Update()
    {
        if (countDown > 0)
        {
            countDown = Mathf.Max(0, countDown - Time.deltaTime);
        }
    }
}
