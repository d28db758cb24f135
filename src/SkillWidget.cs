/*
 * Lists the skills of one hero and marks what the player can afford to unlock. OnInitProcess
 * creates a hidden base item and one hidden item per skill under the grid. Once the grid
 * repositions, ShowItems reveals the items whose prerequisite is met. Skill 0 requires the hero's
 * level above 0, and skill i requires skill i-1 above level 0. Every gold update repeats the
 * unlock checks, which refresh the "new" markers on the hero selectors and skill items. SelectHero
 * rebuilds the items for another hero, and OnExitComplete unsubscribes and destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillWidget : AbstractWidget
{
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject heroBaseSkillItemPrefab;
	public GameObject skillItemPrefab;
	public List<SkillHeroSelector> listHeroSelector;
	/// <summary>
	/// Index i matches currentHero.listSkillModel[i], and ShowItems relies on that.
	/// </summary>
	private List<GameObject> listSkillGo = new List<GameObject>();
	private GameObject heroBaseSkillGo;

	private HeroModel currentHero;

	public override void OnInitProcess() 
	{
		currentHero = Main.instance.playerHeroEntry.heroModel;

		CreateHeroBaseSkillItem();

		CreateSkillItem();
		
		// ShowItems is called here with its default argument, so every reposition also resets the
		// scroll view.
		grid.onReposition = ShowItems;
		grid.repositionNow = true;

		// The handler is removed in OnExitComplete.
		Main.instance.UpdateGold += UpdateGold;

		// Order matters. The last check writes every level-above-0 hero's selector marker again,
		// on or off, replacing what the first two checks set.
		CheckForUnlockHero();
		CheckForUnlockSkill();
		CheckForNewNotSelectHeroUnlockableSkill();
	}

	private void UpdateGold()
	{
		CheckForUnlockHero();
		CheckForUnlockSkill();
		CheckForNewNotSelectHeroUnlockableSkill();
	}

	private void CreateHeroBaseSkillItem()
	{
		heroBaseSkillGo = NGUITools.AddChild(grid.gameObject, heroBaseSkillItemPrefab);
		HeroBaseSkillItem heroBaseSkillItem = heroBaseSkillGo.GetComponent<HeroBaseSkillItem>();
		heroBaseSkillItem.Init (currentHero, gameObject);
		// The item starts hidden and only ShowItems activates it.
		NGUITools.SetActive (heroBaseSkillGo, false);
	}

	private void CreateSkillItem()
	{
		// A fresh list is created. Any earlier items must first be destroyed through
		// RemoveAllSkillGo, as SelectHero does.
		listSkillGo = new List<GameObject>();
		
		foreach(SkillModel skillModel in currentHero.listSkillModel)
		{
			GameObject skillGo = NGUITools.AddChild(grid.gameObject, skillItemPrefab);
			SkillItem skillItem = skillGo.GetComponent<SkillItem>();
			skillItem.Init (skillModel, currentHero, gameObject);
			
			NGUITools.SetActive(skillGo, false);
			
			listSkillGo.Add(skillGo);
		}
	}

	// Unlock Hero
	private void CheckForUnlockHero()
	{
		// A hero's prerequisite is the entry tagged requireHeroTag, or the player's hero if no
		// entry has that tag. The selector is shown once the prerequisite's level is at least
		// requireHeroLevel, for example requireHeroLevel 5 and prerequisite level 5. Its marker is
		// on only for an unbought hero (level 0) whose level-1 cost fits the gold. This code never
		// hides a selector, and each hero tag needs a matching selector or Find returns null.
		foreach(HeroEntry heroEntry in Main.instance.listHeroEntry)
		{
			HeroEntry checkingHeroEntry = Main.instance.listHeroEntry.Find(x => x.heroModel.heroTag == heroEntry.heroModel.requireHeroTag);
			
			if(checkingHeroEntry != null)
			{
				if(checkingHeroEntry.heroModel.level >= heroEntry.heroModel.requireHeroLevel)
				{
					SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == heroEntry.heroModel.heroTag);
					skillHeroSelector.gameObject.SetActive(true);
					
					if(heroEntry.heroModel.level == 0 && heroEntry.heroModel.GetCostByLevel(1) <= Main.instance.userData.gold)
					{
						skillHeroSelector.newGo.SetActive(true);
					}
					else
					{
						skillHeroSelector.newGo.SetActive(false);
					}
				}
			}
			else
			{
				checkingHeroEntry = Main.instance.playerHeroEntry;
				
				if(checkingHeroEntry.heroModel.level >= heroEntry.heroModel.requireHeroLevel)
				{
					SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == heroEntry.heroModel.heroTag);
					skillHeroSelector.gameObject.SetActive(true);
					
					if(heroEntry.heroModel.level == 0 && heroEntry.heroModel.GetCostByLevel(1) <= Main.instance.userData.gold)
					{
						skillHeroSelector.newGo.SetActive(true);
					}
					else
					{
						skillHeroSelector.newGo.SetActive(false);
					}
				}
			}
		}
		
		// Refreshes the current hero's items without moving the scroll view.
		ShowItems(false);
	}

	// CheckForNewNotSelectHeroUnlockableSkill
	private void CheckForNewNotSelectHeroUnlockableSkill()
	{
		// The list is copied, so adding the player's entry leaves Main's list unchanged.
		List<HeroEntry> listAllHeroEntry = new List<HeroEntry>(Main.instance.listHeroEntry);
		listAllHeroEntry.Add(Main.instance.playerHeroEntry);
		
		foreach(HeroEntry heroEntry in listAllHeroEntry)
		{
			bool isHasNewSkill = false;
			
			// The first skill that is locked, affordable and has its prerequisite met turns the
			// marker on and ends the scan.
			for(int i=0; i<heroEntry.heroModel.listSkillModel.Count; i++)
			{
				if(i == 0)
				{
					SkillModel skillModel = heroEntry.heroModel.listSkillModel[i];
					
					if(heroEntry.heroModel.level > 0 && skillModel.level == 0 &&
					   skillModel.GetCostByLevel(1) <= Main.instance.userData.gold)
					{
						SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == heroEntry.heroModel.heroTag);
						skillHeroSelector.newGo.SetActive(true);
						
						isHasNewSkill = true;
						
						break;
					}
				}
				else
				{
					SkillModel currentSkillModel = heroEntry.heroModel.listSkillModel[i];
					SkillModel requireSkillModel = heroEntry.heroModel.listSkillModel[i-1];
					
					if(requireSkillModel.level > 0 && currentSkillModel.level == 0 &&
					   currentSkillModel.GetCostByLevel(1) <= Main.instance.userData.gold)
					{
						SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == heroEntry.heroModel.heroTag);
						skillHeroSelector.newGo.SetActive(true);
						
						isHasNewSkill = true;
						
						break;
					}
				}
			}
			
			// Heroes at level 0 keep the marker that CheckForUnlockHero set.
			if(isHasNewSkill == false)
			{
				if(heroEntry.heroModel.level > 0)
				{
					SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == heroEntry.heroModel.heroTag);
					skillHeroSelector.newGo.SetActive(false);
				}
			}
		}
	}

	// unlock Skill
	private void CheckForUnlockSkill()
	{
		// No separate check is done here; the skill items are just refreshed in place.
		ShowItems(false);
	}

	/// <summary>
	/// Items are only activated here, never hidden again. Each visible skill overwrites the current
	/// hero's selector marker, so the last visible skill decides it. For example, with skill levels
	/// [1,0,0] and enough gold for skill 1: skill 0 shows with its marker off, skill 1 shows with
	/// markers on, and skill 2 stays hidden because skill 1 is level 0, so the selector ends up on.
	/// </summary>
	private void ShowItems(bool isResetScrollViewPosition=true)
	{
		// The base item is shown regardless of hero level.
		NGUITools.SetActive(heroBaseSkillGo, true);
		
		for(int i=0; i<currentHero.listSkillModel.Count; i++)
		{
			if(i == 0)
			{
				if(currentHero.level > 0)
				{
					GameObject skillGo = listSkillGo[i];
					NGUITools.SetActive(skillGo, true);
					
					SkillItem skillItem = skillGo.GetComponent<SkillItem>();
					
					if(skillItem.skillModel.level == 0 && skillItem.skillModel.GetCostByLevel(1) <= Main.instance.userData.gold)
					{
						skillItem.newGo.SetActive(true);
						
						SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == currentHero.heroTag);
						skillHeroSelector.newGo.SetActive(true);
					}
					else
					{
						skillItem.newGo.SetActive(false);
						
						SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == currentHero.heroTag);
						skillHeroSelector.newGo.SetActive(false);
					}
				}
			}
			else
			{
				SkillModel requireSkillModel = currentHero.listSkillModel[i-1];
				
				if(requireSkillModel.level > 0)
				{
					GameObject skillGo = listSkillGo[i];
					NGUITools.SetActive(skillGo, true);
					
					SkillItem skillItem = skillGo.GetComponent<SkillItem>();
					
					if(skillItem.skillModel.level == 0 && skillItem.skillModel.GetCostByLevel(1) <= Main.instance.userData.gold)
					{
						skillItem.newGo.SetActive(true);
						
						SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == currentHero.heroTag);
						skillHeroSelector.newGo.SetActive(true);
					}
					else
					{
						skillItem.newGo.SetActive(false);
						
						SkillHeroSelector skillHeroSelector = listHeroSelector.Find(x => x.heroTag == currentHero.heroTag);
						skillHeroSelector.newGo.SetActive(false);
					}
				}
			}
		}
		
		if(isResetScrollViewPosition == true)
		{
			scrollView.ResetPosition();
		}
	}

	private void RemoveAllSkillGo()
	{
		// PrepareForDestroy is called on each item before its object is destroyed.
		heroBaseSkillGo.GetComponent<HeroBaseSkillItem>().PrepareForDestroy();
		NGUITools.Destroy(heroBaseSkillGo);

		foreach(GameObject go in listSkillGo)
		{
			go.GetComponent<SkillItem>().PrepareForDestroy();
			NGUITools.Destroy(go);
		}
		listSkillGo.RemoveAll(x => x == null);
	}

	/// <summary>
	/// PLAYER selects the player's hero. Any other tag is looked up in listHeroEntry, and a tag
	/// with no entry makes Find return null and the next access throw.
	/// </summary>
	public void SelectHero(HeroTag selectHeroTag)
	{
		if(selectHeroTag == HeroTag.PLAYER)
		{
			currentHero = Main.instance.playerHeroEntry.heroModel;
		}
		else
		{
			currentHero = Main.instance.listHeroEntry.Find(x => x.heroModel.heroTag == selectHeroTag).heroModel;
		}
		
		RemoveAllSkillGo ();
		
		CreateHeroBaseSkillItem ();
		
		CreateSkillItem ();
		
		// The reposition fires onReposition, which is ShowItems with a scroll reset, and that
		// reveals the new items.
		grid.repositionNow = true;
	}

	public override void OnExitComplete()
	{
		// The gold handler is removed before the items are destroyed, so a gold update cannot
		// touch them.
		Main.instance.UpdateGold -= UpdateGold;

		RemoveAllSkillGo();
	}
}
