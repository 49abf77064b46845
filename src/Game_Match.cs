/*
 * Writes the player's current match ranking and score to two labels through UpdateInfo; init,
 * UpdateLow and GameOver have empty bodies.
 */
using Altelix.Debuger;
using UnityEngine;

public class Game_Match : MonoBehaviour
{

    public UILabel lb_ranking;
    public UILabel lb_scores;
    void Start()
    {

    }

    public void init()
    {

    }

    // 更新当前信息
    public void UpdateInfo(int ranking, int scores)
    {
        // Plain integer text, with no grouping or formatting.
        lb_ranking.text = ranking.ToString();
        lb_scores.text = scores.ToString();
    }

    /// <summary>
    /// 更新最低排名
    /// </summary>
    public void UpdateLow(int lowScores)
    {

    }

    /// <summary>
    /// 比赛结果呈现，显示Rank面板
    /// </summary>
    public void GameOver()
    {

    }


}
