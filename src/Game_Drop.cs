/*
 * Shows a dropped item's icon and flies it to the bag button. Init picks the background and which
 * of the two icon sprites is visible from the item's type and subtype, then Pop scales the icon
 * from 1 to 0.5 over 2 seconds. When that finishes, the icon moves over 1 second to the bag button
 * while shrinking to 0.2, and the end of the move recycles it.
 */
using UnityEngine;
using DG.Tweening;

public class Game_Drop : MonoBehaviour
{

    public UISprite sp_stoneIcon;
    public UISprite sp_itemIcon;
    public UISprite sp_bg;

    void Start()
    {

    }

    public void Init(int itemId, int num)
    {
        Msg.KindType subType;
        Msg.ItemType itemType = FishDefine.GetItemTypeById(itemId, out subType);
        if (itemType == Msg.ItemType.Stone)
        {
            // Fish and gun stones use the stone sprite; other stone subtypes show the same stone
            // data in the item sprite instead.
            if (subType == Msg.KindType.FishStone || subType == Msg.KindType.GunStone)
            {
                sp_bg.spriteName = "stone_bg";
                sp_stoneIcon.spriteName = FishDefine.GetStoneDataByItemId(itemId).SpriteName;

                sp_stoneIcon.MakePixelPerfect();

                sp_stoneIcon.gameObject.SetActive(true);
                sp_itemIcon.gameObject.SetActive(false);
            }
            else
            {
                sp_bg.spriteName = "stone_bg";
                sp_itemIcon.spriteName = FishDefine.GetStoneDataByItemId(itemId).SpriteName;

                sp_itemIcon.MakePixelPerfect();

                sp_stoneIcon.gameObject.SetActive(false);
                sp_itemIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            sp_bg.spriteName = "item_bg";

            // Other items and exchange cards look up their sprite in their own tables; an id
            // missing from its table, or any other item type, keeps the sprite name already set.
            if (itemType == Msg.ItemType.Other)
            {
                if (FishDefine.GetOtherItem.ContainsKey(itemId))
                {
                    sp_itemIcon.spriteName = FishDefine.GetOtherItem[itemId].SpriteName;
                }
            }
            else if (itemType == Msg.ItemType.ExchangeCard)
            {
                if (FishDefine.GetExCardItem.ContainsKey(itemId))
                {
                    sp_itemIcon.spriteName = FishDefine.GetExCardItem[itemId].SpriteName;
                }
            }

            sp_itemIcon.MakePixelPerfect();
            sp_stoneIcon.gameObject.SetActive(false);
            sp_itemIcon.gameObject.SetActive(true);
        }
        Pop();
    }

    void Pop()
    {
        gameObject.transform.localScale = Vector3.one;
        transform.DOScale(Vector3.one * 0.5f, 2).OnComplete(onComplete);
    }

    void onComplete()
    {
        // The bag button's position is read when the scale finishes, so the icon goes to where the
        // button is at that moment.
        Vector3 recyclePosition = Singleton<UI_Match>.Instance.function.button_bag.transform.position;
        transform.DOMove(recyclePosition, 1).OnComplete(onFinished);
        transform.DOScale(Vector3.one * 0.2f, 1);
    }

    private void onFinished()
    {
        gameObject.Recycle();
    }
}
