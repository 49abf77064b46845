using System.Collections;
using UnityEngine;

/// <summary>
/// Pauses, continues and speeds up every cutscene under a fish path; when they have all finished,
/// the fish still on the path leave the table with it.
/// </summary>
public class CutsceneController : MonoBehaviour
{
    void Update()
    {
        Cutscene[] cutscenes = GetComponentsInChildren<Cutscene>(true);
        foreach (Cutscene cutscene in cutscenes)
        {
            if (!cutscene.isFinish)
            {
                return;
            }
        }
        foreach (Game_Fish fish in GetComponentsInChildren<Game_Fish>(true))
        {
            fish.DestroyObject(fish.gameObject);
        }
        Destroy(gameObject);
    }

    public void CutscenePause()
    {
        foreach (Cutscene cutscene in GetComponentsInChildren<Cutscene>(true))
        {
            cutscene.Stop();
        }
    }

    public void CutsceneContinue()
    {
        foreach (Cutscene cutscene in GetComponentsInChildren<Cutscene>(true))
        {
            cutscene.Continue();
        }
    }

    /// <summary>Plays the cutscenes speed times as fast for time seconds.</summary>
    public void CutseneSpeedUp(float speed, float time)
    {
        foreach (Cutscene cutscene in GetComponentsInChildren<Cutscene>(true))
        {
            cutscene.SpeedUp(speed);
        }
        StopAllCoroutines();
        StartCoroutine(ResetSpeed(time));
    }

    private IEnumerator ResetSpeed(float time)
    {
        yield return new WaitForSeconds(time);
        foreach (Cutscene cutscene in GetComponentsInChildren<Cutscene>(true))
        {
            cutscene.ResetSpeed();
        }
    }
}
