/*
 * Shows one diamond-priced special skill: its name, price and detail. The use button is enabled
 * only while the player has enough diamonds, and while the skill is active a countdown replaces
 * the button. Init subscribes to Main's diamond event and to the skill's detail event, and
 * PrepareForDestroy removes both handlers. A countdown either starts fresh in Select or, in Init,
 * resumes from the stored last activation time.
 */
using UnityEngine;
using System.Collections;

public class SpecialItem : MonoBehaviour {

	public UISprite skillSprite;
	public UILabel nameLabel;
	public UILabel detailLabel;
	public UIButton useButton;
	public UILabel costLabel;
	public GameObject activeTimeGo;
	public UILabel activeTimeLabel;
	
	private GameObject mainGameObject;
	
	private SpecialSkillModel specialSkillModel;
	
	private SpecialSkill specialSkill;

	public void Init(SpecialSkillModel specialSkillModel, GameObject mainGameObject)
	{
		Main.instance.UpdateDiamond += UpdateDiamond;

		this.mainGameObject = mainGameObject;
		
		this.specialSkillModel = specialSkillModel;
		
		nameLabel.text = specialSkillModel.name;
		
		// The price uses Main's human-readable format; the same price value drives UpdateDiamond's
		// affordability check.
		costLabel.text = Main.instance.HumanReadableValueCount(specialSkillModel.price);
		
		SetupSkillImage();
		
		// Called once directly so the button state is right before any diamond event arrives.
		UpdateDiamond();
		
		specialSkill = Main.instance.GetSpecialSkill(specialSkillModel);
		specialSkill.UpdateDetail += UpdateDetail;
		
		detailLabel.text = specialSkill.GetDetail();
		
		StartLateActiveTime();
	}

	public void SetupSkillImage()
	{
		if(skillSprite.atlas.GetSprite(specialSkillModel.scriptName) != null)
		{
			skillSprite.spriteName = specialSkillModel.scriptName;
		}
	}
	
	private void StartLateActiveTime()
	{
		// lastDoActiveTime is read as a DateTime.ToBinary value. For example, with an active time
		// of 60 and activation 45 seconds ago, a 15-second countdown resumes. Otherwise the button
		// is left as it was.
		System.DateTime lastActiveTime = System.DateTime.FromBinary(specialSkill.lastDoActiveTime);
		System.TimeSpan ts = System.DateTime.Now - lastActiveTime;
		
		if(ts.TotalSeconds < specialSkill.GetActiveTime())
		{
			useButton.gameObject.SetActive(false);
			activeTimeGo.SetActive(true);
			
			float activeTime = (float)(specialSkill.GetActiveTime() - ts.TotalSeconds);
			StartCoroutine(StartLateActiveCountdown(activeTime));
		}
	}
	
	public void Select()
	{
		// Select does nothing while isDoActive is true. This class only resets it to false, when a
		// countdown ends.
		if(specialSkill.isDoActive == false)
		{
			useButton.gameObject.SetActive(false);
			activeTimeGo.SetActive(true);
			
			Main.instance.UseDiamond(specialSkillModel.price);
			
			specialSkill.Active();
			
			StartCoroutine(StartActiveCountdown());
		}
	}
	
	private IEnumerator StartActiveCountdown()
	{
		float activeTime = specialSkill.GetActiveTime();
		
		// Each step subtracts 0.2 and waits 0.2 seconds. TimeSpan.Minutes excludes whole hours, so
		// 3,700 seconds shows as "01:40".
		while(activeTime > 0)
		{
			System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(activeTime);
			string timeString = string.Format ("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
			
			activeTimeLabel.text = timeString;
			
			activeTime -= 0.2f;
			
			yield return new WaitForSeconds(0.2f);
		}
		
		useButton.gameObject.SetActive(true);
		activeTimeGo.SetActive(false);
		
		specialSkill.isDoActive = false;
	}
	
	/// <summary>
	/// Same loop as StartActiveCountdown, but it starts from the remaining time passed in.
	/// </summary>
	private IEnumerator StartLateActiveCountdown(float activeTime)
	{
		while(activeTime > 0)
		{
			System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(activeTime);
			string timeString = string.Format ("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
			
			activeTimeLabel.text = timeString;
			
			activeTime -= 0.2f;
			
			yield return new WaitForSeconds(0.2f);
		}
		
		useButton.gameObject.SetActive(true);
		activeTimeGo.SetActive(false);
		
		specialSkill.isDoActive = false;
	}
	
	private void UpdateDiamond()
	{
		// The button is enabled at equal amounts too, for example a price of 50 with 50 diamonds.
		useButton.isEnabled = Main.instance.userData.diamond >= specialSkillModel.price;
	}
	
	private void UpdateDetail()
	{
		detailLabel.text = specialSkill.GetDetail();
	}

	public void PrepareForDestroy()
	{
		Main.instance.UpdateDiamond -= UpdateDiamond;
		
		specialSkill.UpdateDetail -= UpdateDetail;
	}
}
