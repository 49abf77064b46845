/*
 * Holds the match mode's ranking, own points, award and two countdowns, and writes each to its
 * label as it changes. SetNewRanks stores one rank entry and rebuilds the whole ranking text.
 * SetSelfRank and ShowMatchAwardPanel write their labels at once. Unitgrow and StartMatchCountDown
 * only set remaining seconds, which Update lowers each frame and shows rounded up.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The match mode's state and its panel: the ranking, the player's own points, the award, the
/// base points' growth countdown and the second stage's countdown.
/// </summary>
public class MatchManager : MonoBehaviour
{
    public class Rank
    {
        public string nickname;
        public int level;
        public int point;
    }

    public UILabel label_ranks;
    public UILabel label_self;
    public UILabel label_unitgrow;
    public UILabel label_countDown;
    public GameObject panel_award;
    public UILabel label_award;

    /// <summary>
    /// Keyed by rank, so enumeration runs in ascending rank order whatever order the ranks arrive
    /// in.
    /// </summary>
    public SortedDictionary<int, Rank> ranks = new SortedDictionary<int, Rank>();
    public int selfPoint;
    public int selfCount;
    public int awardRank;
    public string award;
    public float unitgrowTime;
    public int baseEntryIntegral;
    public float countDown;

    /// <summary>A table of the second stage goes on with its countdown.</summary>
    void Start()
    {
        StartMatchCountDown();
    }

    public void SetNewRanks(string nickname, int level, int point, int rank)
    {
        // Setting a rank already present replaces its entry; if rank 3 arrives before rank 1, the
        // text still lists rank 1 first.
        ranks[rank] = new Rank { nickname = nickname, level = level, point = point };
        StringBuilder text = new StringBuilder();
        foreach (KeyValuePair<int, Rank> r in ranks)
        {
            text.AppendLine(string.Format("{0}. {1} Lv{2} {3}", r.Key, r.Value.nickname, r.Value.level, r.Value.point));
        }
        // TrimEnd removes the newline that AppendLine leaves after the last rank.
        SetText(label_ranks, text.ToString().TrimEnd());
    }

    public void SetSelfRank(int point, int count)
    {
        selfPoint = point;
        selfCount = count;
        SetText(label_self, string.Format("积分{0} 人数{1}", point, count));
    }

    public void ShowMatchAwardPanel(int rank, string award)
    {
        awardRank = rank;
        this.award = award;
        if (panel_award != null)
        {
            panel_award.SetActive(true);
        }
        SetText(label_award, string.Format("第{0}名 奖励{1}", rank, award));
    }

    public void Unitgrow(int time, int baseEntryIntegral)
    {
        unitgrowTime = time;
        this.baseEntryIntegral = baseEntryIntegral;
    }

    /// <summary>Counts down the time left of the match's second stage.</summary>
    public void StartMatchCountDown()
    {
        // The int seconds held in Match_Global become the float countdown that Update lowers.
        countDown = Match_Global.leftTime;
    }

    void Update()
    {
        // With 1.3 left and a 0.5 frame this shows 1, then 1 (0.3 left), then 0, after which the
        // label is no longer written and keeps showing 0.
        if (countDown > 0)
        {
            countDown = Mathf.Max(0, countDown - Time.deltaTime);
            SetText(label_countDown, Mathf.CeilToInt(countDown).ToString());
        }
        // Runs on the same pattern as the match countdown, clamped at zero so the label ends on
        // 0s.
        if (unitgrowTime > 0)
        {
            unitgrowTime = Mathf.Max(0, unitgrowTime - Time.deltaTime);
            SetText(label_unitgrow, string.Format("基础积分{0} 加注{1}s", baseEntryIntegral, Mathf.CeilToInt(unitgrowTime)));
        }
    }

    /// <summary>
    /// Labels may be left unassigned in the inspector; a null label is skipped without error.
    /// </summary>
    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
