/*
 * Shows a "winning" popup for a caught fish, with the fish sprite and a number, then hides it and
 * returns the object through Recycle. ShowWinning picks a display style by its winning code. The
 * animated styles call Init first, which lights the first count lamps under "pingpong/deng" and
 * starts RunLightAni to chase them around the ring. HidenWinning spins the pingpong child and then
 * shrinks the popup. HidenEnd switches the lamps off, resets the spin and stops the chase before
 * recycling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UI_Cup : MonoBehaviour {

	public UISprite winning_fish;
	public UILabel win_number;
	public int count=3;
	public float intervalTime=0.1f;

	private int lightIndex;
	private int childCount;
	private Transform parent;
	private TweenRotation pingpong;

	/// <summary>
	/// Codes 1 and 2 use the same flying-in style. Code 3 uses the larger centred style only when
	/// uid matches the logged-in user. Any other code shows nothing.
	/// </summary>
	public void ShowWinning(string uid, int winning,FishInfo fishinfo,int number,Vector3 to){
		if (winning==1) {
			ShowWinning2(fishinfo,number,to);
		}else if(winning==2){
			ShowWinning2 (fishinfo, number, to);
		}else if(winning==3){
			ShowWinning3(EginUser.Instance.uid.Equals(uid),fishinfo,number,to);
		}
	}

	private void ShowWinning1(FishInfo fishinfo,int number,Vector3 to){
		Init ();
		InitSet (fishinfo, number);
		transform.position = to;
		HidenWinning (HidenEnd);
		AudioHelper.getInstance ().PlayEffectSound ("ui_winning1", false);
	}

	/// <summary>
	/// SetSpeedBased makes 0.7 a speed in units per second, not a duration. From() grows the popup
	/// out of zero scale to its current scale while it moves.
	/// </summary>
	private void ShowWinning2(FishInfo fishinfo,int number,Vector3 to){
		Init ();
		InitSet (fishinfo, number);
		transform.DOMove (to,0.7f).SetSpeedBased().OnComplete(()=>HidenWinning(HidenEnd));
		transform.DOScale (Vector3.zero, 1).From ().SetEase (Ease.OutElastic);
		AudioHelper.getInstance ().PlayEffectSound ("ui_winning1", false);
	}

	/// <summary>
	/// Skips Init, so no lamp chase runs and HidenEnd is not used here.
	/// </summary>
	private void ShowWinning3(bool isSelf,FishInfo fishinfo,int number, Vector3 to){
		InitSet (fishinfo, number);
		if (isSelf) {
			transform.localPosition = Vector3.zero;
			// The popup stays for 3 seconds, then shrinks over 0.4 seconds before hiding.
			transform.localScale = Vector3.one*1.2f;
			//转盘滞留时间
			transform.DOScale (Vector3.zero, 0.4f).SetDelay (3f).SetEase (Ease.InBack).OnComplete(Hiden);
		} else {
			transform.DOMove (to,0.5f).SetSpeedBased().OnComplete(()=>HidenWinning(Hiden));
		}
		AudioHelper.getInstance ().PlayEffectSound ("ui_winning2",true);
	}

	/// <summary>
	/// If the current atlas has no sprite with the fish's name, two atlas loaders are tried in
	/// turn. MakePixelPerfect then sizes the sprite to its native pixels.
	/// </summary>
	public void InitSet(FishInfo fishinfo,int number){
		win_number.text = number.ToString();
		winning_fish.spriteName = fishinfo.name;
		if(!winning_fish.isValid){
			GameObject tempAtlas = BYResourceManager.LoadAsset("Atlas_FishTexture","FishTexture.prefab",true) as GameObject;
			winning_fish.atlas = tempAtlas.GetComponent("UIAtlas") as UIAtlas;
		}
		if(!winning_fish.isValid){
			winning_fish.atlas = BYResourceManager.LoadGameAsset("Atlas_FishTexture","FishTexture.prefab").GetComponent("UIAtlas") as UIAtlas;
		}
		winning_fish.MakePixelPerfect ();
	}

	/// <summary>
	/// After the spin starts, the popup waits 2 seconds, shrinks to zero over 0.4 seconds, and then
	/// runs callback.
	/// </summary>
	private void HidenWinning(TweenCallback callback){
		Transform p = transform.FindChild ("pingpong");
		if (p != null)
			pingpong = p.GetComponent<TweenRotation> ();
		if(pingpong!=null)
		pingpong.PlayForward ();
		transform.DOScale (Vector3.zero, 0.4f).SetDelay (2f).SetEase (Ease.InBack).OnComplete(callback);
	}

	public void HidenEnd(){
		for(int i=0,j=parent.childCount;i<j;i++){
			Transform ts = parent.GetChild (i);
			if (ts.gameObject.activeSelf) {
				ts.gameObject.SetActive (false);
			}
		}
		pingpong.ResetToBeginning();
		pingpong.enabled = false;
		pingpong.transform.localEulerAngles = Vector3.zero;
		// Stopping by name only works because Init starts the coroutine by the same string.
		StopCoroutine ("RunLightAni");
		Hiden ();
	}

    /// <summary>
    /// 关闭自身
    /// </summary>
    public void Hiden() {
       
        if (this.gameObject != null) {
            this.gameObject.Recycle();
        }
    }

	/// <summary>
	/// Expects "pingpong/deng" to have at least count children.
	/// </summary>
	private void Init (){	
		if (pingpong == null)
			pingpong = transform.FindChild ("pingpong").GetComponent<TweenRotation>();
		if (parent == null)
			parent = transform.FindChild ("pingpong/deng");
		childCount = parent.childCount;
		for(int i=0;i<count;i++){
			parent.GetChild (i).gameObject.SetActive (true);
		}
		lightIndex = 0; 
		StartCoroutine("RunLightAni");
	}

	/// <summary>
	/// Each tick visits one lamp. A lit lamp passes its light count steps ahead, wrapping past the
	/// end, and then goes dark. With 10 lamps and count 3, lamp 8 hands off to 11 - 10 = 1. So
	/// count lit lamps travel round the ring.
	/// </summary>
	IEnumerator RunLightAni(){
		while(true){
			yield return new WaitForSeconds (intervalTime);
			GameObject light = parent.GetChild (lightIndex).gameObject;
			if (light.activeSelf) {
				int nextIndex = lightIndex + count;
				// One random channel is set to full and the other two are random, so each colour
				// keeps one bright component.
				int rand = UnityEngine.Random.Range(0,3);
				Color color = new Color(rand==0?1:UnityEngine.Random.value,
					rand==1?1:UnityEngine.Random.value,
					rand==2?1:UnityEngine.Random.value);
				if (nextIndex > childCount-1) {
					GameObject nextLight = parent.GetChild (nextIndex-childCount).gameObject;
					nextLight.SetActive (true);
					nextLight.GetComponent<UISprite>().color = color;
				} else {
					GameObject nextLight = parent.GetChild (nextIndex).gameObject;
					nextLight.SetActive (true);
					nextLight.GetComponent<UISprite>().color = color;
				}
				light.SetActive (false);
			}
			lightIndex++;
			if (lightIndex > childCount-1) {
				lightIndex = 0;
			}
		}
	}

	IEnumerator WaitForAction(float time,Action action){
		yield return new WaitForSeconds(time);
		if(action!=null)action();
	}
}
