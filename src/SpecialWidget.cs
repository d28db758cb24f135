/*
 * A shop screen with one grid: a SpecialItem for each special skill model, followed by a
 * BuyDiamondItem for each diamond model. A label shows the current diamond count and updates
 * through Main's UpdateDiamond event. On exit it unsubscribes, then has each special item
 * unsubscribe before being destroyed. Only the special-skill items are kept in listSkillGo and
 * torn down here.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialWidget : AbstractWidget
{
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject specialSkillItemPrefab;
	public GameObject diamondItemPrefab;
	public UILabel diamondLabel;
	private List<GameObject> listSkillGo = new List<GameObject>();

	public override void OnInitProcess() 
	{
		CreateSpecialSkillItem();

		CreateDiamondItem();

		// Repositions once, after both kinds of item have been added.
		grid.repositionNow = true;

		// Sets the label once before subscribing, so it shows the current count straight away.
		UpdateDiamond();

		Main.instance.UpdateDiamond += UpdateDiamond;
	}

	private void CreateSpecialSkillItem()
	{
		foreach(SpecialSkillModel specialSkillModel in Main.instance.listSpecialSkillModel)
		{
			GameObject skillGo = NGUITools.AddChild(grid.gameObject, specialSkillItemPrefab);
			SpecialItem skillItem = skillGo.GetComponent<SpecialItem>();
			skillItem.Init (specialSkillModel, gameObject);
			
			listSkillGo.Add(skillGo);
		}
	}
	
	private void CreateDiamondItem()
	{
		foreach(DiamondModel diamondModel in Main.instance.listDiamondModel)
		{
			GameObject diamondGo = NGUITools.AddChild(grid.gameObject, diamondItemPrefab);
			BuyDiamondItem buyDiamondItem = diamondGo.GetComponent<BuyDiamondItem>();
			buyDiamondItem.Init(diamondModel);
		}
	}

	private void UpdateDiamond()
	{
		diamondLabel.text = Main.instance.HumanReadableValueCount(Main.instance.userData.diamond);
	}

	private void RemoveAllSkillGo()
	{
		foreach(GameObject go in listSkillGo)
		{
			// PrepareForDestroy removes the item's handlers from Main and its skill before the
			// object goes.
			go.GetComponent<SpecialItem>().PrepareForDestroy();

			NGUITools.Destroy(go);
		}
		listSkillGo.RemoveAll(x => x == null);
	}

	public override void OnExitComplete()
	{
		Main.instance.UpdateDiamond -= UpdateDiamond;

		RemoveAllSkillGo();
	}
}
