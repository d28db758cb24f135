/*
 * Fills one diamond-pack row from a DiamondModel. Selecting the row asks Main to buy its product
 * id through the Android store.
 */
using UnityEngine;

public class BuyDiamondItem : MonoBehaviour {

	public UISprite diamondsSprite;
	public UILabel nameLabel;
	public UILabel diamondLabel;
	public UIButton buyButton;
	public UILabel costLabel;
	
	private DiamondModel diamondModel;

	public void Init(DiamondModel diamondModel)
	{
		this.diamondModel = diamondModel;

		nameLabel.text = diamondModel.name;
		
		// N0 adds group separators and no decimals, so 12000 shows as "12,000" in an English
		// culture.
		diamondLabel.text = diamondModel.diamonds.ToString("N0");
		costLabel.text = "$" + diamondModel.cost;
		
		SetupDiamondImage();
	}
	
	public void SetupDiamondImage()
	{
		// The sprite is replaced only if the atlas has one by that name. Otherwise the prefab's
		// sprite stays.
		if(diamondsSprite.atlas.GetSprite(diamondModel.diamondsName) != null)
		{
			diamondsSprite.spriteName = diamondModel.diamondsName;
		}
	}

	public void Select()
	{
		Main.instance.PurchaseAndroidStore (diamondModel.productId);
	}
}
