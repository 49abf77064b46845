/*
 * Homing bullet. Each frame it bounces off screen edges when Rebound is set, dropping its target,
 * then steers toward a live target. NPC shots keep a target only if it is one of the four listed
 * kinds. Within the squared screen-space hit radius it spawns a net, or a break hit on an open
 * Boss_dasheng when aiming at the break point; a fish with id 54 whose skill is triggered reflects
 * the bullet instead, already at twice the radius. explode adds the struck fish plus 1 to 3 nearby
 * fish and settles the catch for NPC shots.
 */
using System.Collections.Generic;
using UnityEngine;

//追踪鱼 游弹
public class bullet_normal_06 : bullet_normal
{
    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void Update()
    {
		// 先处理转弯 再决定是否有目标
        Vector3 toPos = mCam.WorldToViewportPoint(transform.position);
        if (Rebound)
        {
            if (toPos.x > 1 && !LEFT)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                Target = null;
                LEFT = !LEFT;
            }
            else if (toPos.x < 0 && LEFT)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                Target = null;
                LEFT = !LEFT;
            }
            else if (toPos.y > 1 && TOP)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                Target = null;
                TOP = !TOP;
            }
            else if (toPos.y < 0 && !TOP)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                Target = null;
                TOP = !TOP;
            }
        }

		// A killed target is cleared, so the bullet flies straight on from its current heading.
		if (Target != null && !Target.IsKilled)
        {
            UpdateRotate();
        }
		else
		{
			Target = null;
		}

        UpdatePosition();
		if (Target != null && sBullet.Npc)
		{
			FishInfo info = FishDefine.getFishInfo(Target.fishId);
			if (info != null)
			{
				switch (info.detailedKind)
				{
				case FishDetailedKind.DaXingYu:
				case FishDetailedKind.HuangJinYu:
				case FishDetailedKind.YuWang:
				case FishDetailedKind.ZhaDan:
					break;
				default:
					Target = null;
					break;
				}
			}
		}
		if (Target != null && !Target.IsKilled)
		{
			Vector2 pao = mCam.WorldToScreenPoint(transform.position);
			Vector3 vPos = Target.GetFishPos();
			// Bullets aimed at the break point measure distance to that point rather than to the
			// fish centre.
			if (attackPart == Game_Bullet.AttackPart.BREAK)
			{
				vPos = Target.GetBreakPoint();
			}
			Vector2 enemy = mCam.WorldToScreenPoint(vPos);
			// The id 54 check comes first, so a triggered fish of that id reflects the bullet even
			// inside the normal hit radius.
			Vector2 dir = enemy - pao;
			//电磁炮机制
			if(Target.fishId == 54 && Target.isTriggerSkill == true
				&& dir.sqrMagnitude < shootRadius*2)
			{ 
				ReboundBullet(Target);
				ShowEffect(Target);
			}
			else if (dir.sqrMagnitude < shootRadius)
			{
				if (Target is Boss_dasheng)
				{
					Boss_dasheng daSheng = Target as Boss_dasheng;
					if (daSheng.BreakState == Boss_dasheng.SkillBreakState.OPEN && attackPart == Game_Bullet.AttackPart.BREAK)
					{
						OnShootBreak(daSheng);
					}
					else
					{
						SpwanNet(Target);
					}
				}
				else
				{
					SpwanNet(Target);
				}
				
			}
		}
	}

	public override void UpdateRotate()
	{
		Vector3 vPos = Target.GetFishPos();
		if (attackPart == Game_Bullet.AttackPart.BREAK)
		{
			vPos = Target.GetBreakPoint();
		}
		Vector3 Target_V3 = mCam.WorldToScreenPoint(vPos);
		Vector3 Bullet_V3 = mCam.WorldToScreenPoint(transform.position);
		Vector2 dir = Target_V3 - Bullet_V3;

		// Vector2.Angle is unsigned (0 to 180). Subtracting 90 and mirroring when the target is
		// lower gives a z rotation where 0 points up. Examples: target to the right gives 0 − 90 =
		// −90; straight down gives 90 − 90 = 0, then 180 − 0 = 180; down-right gives 45 − 90 =
		// −45, then −(180 − 45) = −135.
		float angle = Vector2.Angle(dir, Vector2.right);
		angle -= 90.0f;
		if (Target_V3.y < Bullet_V3.y)
		{
			if (angle < 0)
			{
				angle = -(180 + angle);
			}
			else
			{
				angle = 180 - angle;
			}
		}

		transform.eulerAngles = new Vector3(0, 0, angle);
	}
	public void explode(Game_Fish gameFish)
	{
		if (gameFish == null)
		{
			return;
		}
		FishInfo pInfo = FishDefine.getFishInfo(gameFish.fishId);
		if (pInfo == null)
		{
			return;
		}
		sBullet.AddFish(gameFish);
		//成精机器人/成精集群机器人不中爆炸特效
		if (pInfo.detailedKind == FishDetailedKind.WeiXingYu
			|| pInfo.detailedKind == FishDetailedKind.WeiXingYuQun)
		{
			// For these two kinds the struck fish is still added and NPC shots are still settled,
			// but no nearby fish are added and hit is not called.
			if (sBullet.Npc)
			{
				sBullet.CalcCatchedFish();
			}
			return;
		}
		// Integer range excludes 4, so 1 to 3 nearby fish at most.
		int count = Random.Range(1, 4);
		List<Game_Fish> nearFishs = getNearFishs(gameFish, 1.3f, count);
		// With no fish nearby, the struck fish is still settled and the hit still reported.
		if (nearFishs == null)
		{
			nearFishs = new List<Game_Fish>();
		}
		for (int i = 0, fishsCount = nearFishs.Count; i < fishsCount; i++)
		{
			sBullet.AddFish(nearFishs[i]);
		}
		if (sBullet.Npc)
		{
			sBullet.CalcCatchedFish();
		}
		hit();
	}
	//获取最近目标距离
	private List<Game_Fish> getNearFishs(Game_Fish target, float distance, int count = 3)
	{
		if (target == null || count == 0)
		{
			return null;
		}
		List<Game_Fish> fishList = sBullet.fishingMaster.GetFullScreenFishList();
		if (fishList == null || fishList.Count == 0)
		{
			return null;
		}
		Vector2 pos = mCam.WorldToScreenPoint(target.GetFishPos());
		// Walking backward lets RemoveAt drop entries without skipping the next one.
		for (int i = fishList.Count - 1; i >= 0; --i)
		{
			Game_Fish fish = fishList[i];
			Vector2 fishPos = mCam.WorldToScreenPoint(fish.GetFishPos());
			Vector2 dir = fishPos - pos;
			// Example: with shootRadius 1000 and distance 1.3, fish within 1300 squared pixels
			// (about 36 pixels) stay in the list.
			float distanceSqr = dir.sqrMagnitude;
			// distance scales shootRadius, the squared hit radius in screen pixels.
			if (distanceSqr > distance * shootRadius || fish.ID == target.ID)
			{
				fishList.RemoveAt(i);
			}
		}
		if (fishList.Count == 0)
		{
			return null;
		}
		if (fishList.Count > count)
		{
			// Sorting happens only when more than count fish remain. It orders them by squared
			// world distance to the target, and the nearest count are copied out.
			fishList.Sort(delegate (Game_Fish left, Game_Fish right)
			{
				float leftDistance = (left.GetFishPos() - target.GetFishPos()).sqrMagnitude;
				float rightDistance = (right.GetFishPos() - target.GetFishPos()).sqrMagnitude;
				if (leftDistance > rightDistance)
				{
					return 1;
				}
				else if (leftDistance < rightDistance)
				{
					return -1;
				}
				return 0;
			});
			List<Game_Fish> list = new List<Game_Fish>();
			for (int i = 0; i < count; i++)
			{
				list.Add(fishList[i]);
			}
			return list;
		}
		return fishList;
	}
}
