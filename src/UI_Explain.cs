/*
 * Fills a help panel with one card per fish and one card per weapon. On Start it finds the hidden
 * card templates and loads the fish table. It clones a card for each fish into the normal, special
 * or king grid, chosen by the fish's kind. Weapon cards are built the first time OnButtonClick
 * runs. The next button slides the panel back and forth.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Explain : ModuleBase {

	private Dictionary<int,FishInfo> fishList;
	private Dictionary<int,GunInfo> gunList;

	private GameObject Item_fish;
	private GameObject Item_weapon;
	
	public UIGrid vFish_normal;
	public UIGrid vFish_special;
	public UIGrid vFish_king;
	public UIGrid vGun;
	
	public GameObject button_next;
	public TweenPosition tweenP;

	/// <summary>
	/// Tracks which direction the next-button tween plays on the next click.
	/// </summary>
	bool next = true;

	void Start () {		
		Item_fish = transform.Find("Item_fish").gameObject;
		Item_weapon = transform.Find("Item_weapon").gameObject;
		
		if(fishList == null){
			fishList = FishDefine.loadFishTextrue();
			loadFishList();
		}
		
		UIEventListener.Get(button_next).onClick = new UIEventListener.VoidDelegate(ButtonNextHandle);
	}
	
	//加载鱼类数据
	public void loadFishList(){
		// Looks up keys 1 to Count, so the table's keys must run from 1 with no gaps, or the
		// lookup throws.
		for(int i=1;i<fishList.Count+1;i++){
			FishInfo fishInfo=fishList[i];
			
			GameObject item_fish = UnityEngine.Object.Instantiate(Item_fish) as GameObject;
			Expitem item = item_fish.GetComponent<Expitem>();
			Transform parent = vFish_normal.transform;
			// Kinds other than "0", "1" and "2" stay in the normal grid and keep the template's
			// board sprite.
			if(fishInfo.kind.Equals("0")){
				item.board.spriteName = "pu_t";
			}else if(fishInfo.kind.Equals("1")){
				parent = vFish_special.transform;
				item.board.spriteName = "te_shu";
				Transform star = item_fish.transform.FindChild("star1");
				if(star!=null){
					star.gameObject.SetActive(true);
				}
			}else if(fishInfo.kind.Equals("2")){
				parent = vFish_king.transform;
				item.board.spriteName = "yu_w";
				Transform star = item_fish.transform.FindChild("star2");
				if(star!=null){
					star.gameObject.SetActive(true);
				}
			}
			item_fish.transform.parent = parent;
			item_fish.transform.localPosition = Vector3.zero;
			item_fish.transform.localScale = Vector3.one;
			
			item.fishimg.spriteName = fishInfo.name;
			item.name.text=fishInfo.name;
			// int.Parse throws if width or height is not a whole number.
			item.fishimg.width=int.Parse(fishInfo.width);
			item.fishimg.height=int.Parse(fishInfo.height);
			item.fishimg.gameObject.transform.localScale = new Vector3(1,1,1);
			
			string grade = fishInfo.rate;
			string desc=fishInfo.desc;
			
			// A rate of "0" or an empty rate hides the price row; a rate of "20" shows "×20".
			if(!grade.Equals("0")&&!string.IsNullOrEmpty(grade)){
				item.price.text = "×" + grade;
			}else{
				NGUITools.SetActive(item.price.transform.parent.gameObject,false);
			}
			
			// A description of "0" means none, so the text is cleared.
			if(!desc.Equals("0")){
				item.desc.text=desc;
			}else{
				item.desc.text=string.Empty;
			}
			item_fish.SetActive(true);
		}
		// Asks each grid to lay out its new children on its next update.
		vFish_normal.repositionNow=true;
		vFish_special.repositionNow=true;
		vFish_king.repositionNow=true;
	}
	
	//加载武器数据
	public void loadGunList(){
		for(int i=1;i<gunList.Count+1;i++){
			GunInfo gunInfo=gunList[i];
			
			GameObject item_weapon = UnityEngine.Object.Instantiate (this.Item_weapon)as GameObject;
			item_weapon.transform.parent = vGun.transform;
			item_weapon.transform.localPosition = Vector3.zero;
			item_weapon.transform.localScale = Vector3.one;
			
			Expitem item = item_weapon.GetComponent<Expitem>();
			item.fishimg.spriteName = gunInfo.name;
			item.name.text=gunInfo.name;
			item.fishimg.width=int.Parse(gunInfo.width);
			item.fishimg.height=int.Parse(gunInfo.height);
			item.fishimg.gameObject.transform.localScale = new Vector3(1,1,1);
			
			string desc=gunInfo.desc;
			if(!desc.Equals("0")){
				item.desc.text=desc;
			}else{
				item.desc.text=string.Empty;
			}
			
			item_weapon.SetActive(true);
		}
		vGun.repositionNow=true;
	}
	
	void ButtonNextHandle (GameObject go){
		AudioHelper.getInstance ().PlayOnClickAudio ("onClick");
		if(next){
			// The -1 x scale mirrors the arrow so it points back the way the panel will slide.
			go.transform.localScale = new Vector3(-1,1,1);
			tweenP.PlayForward();
			next = false;
		}else{
			go.transform.localScale = new Vector3(1,1,1);
			tweenP.PlayReverse();
			next = true;
		}
		
	}

	public void OnButtonClick ()
	{
		// The null check makes the weapon cards load only once, however often the button is
		// pressed.
		if(gunList == null){
			gunList = FishDefine.loadWeaponTextrue();
			loadGunList();
		}
	}
}
