using UnityEngine;

/// <summary>
/// The new player's guide over the room select: it tweens in and out, and closing it completes
/// the guide for good.
/// </summary>
public class UI_Guide : MonoBehaviour
{
	public static UI_Select uiSelect;

	public UITweener tween;
	public GameObject button_close;

	private bool showing;

	void Start()
	{
		UIEventListener.Get(button_close).onClick = ButtonCloseHandle;
		EventDelegate.Add(tween.onFinished, OnFinished);
	}

	/// <summary>Plays the guide in (show) or out; once out, the guide hides.</summary>
	public void StartAnimation(bool show)
	{
		showing = show;
		if (show)
		{
			tween.PlayForward();
		}
		else
		{
			tween.PlayReverse();
		}
	}

	void ButtonCloseHandle(GameObject go)
	{
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		Global.CompleteGuide = true;
		StartAnimation(false);
	}

	void OnFinished()
	{
		if (!showing)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
