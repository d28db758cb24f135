using UnityEngine;

/// <summary>
/// One daily quest: its name, detail, progress and reward, and a claim that pays the reward in
/// diamonds once the quest is complete.
/// </summary>
public class QuestItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel detailLabel;
	public UILabel progressLabel;
	public UILabel rewardLabel;
	public UIButton claimButton;
	public GameObject claimedGo;

	private QuestModel questModel;

	public void Init(QuestModel questModel)
	{
		// Balanced by PrepareForDestroy, which the owner must call before destroying this item.
		Main.instance.UpdateQuest += UpdateItem;
		this.questModel = questModel;
		UpdateItem();
	}

	private void UpdateItem()
	{
		nameLabel.text = questModel.name;
		detailLabel.text = questModel.detail;
		progressLabel.text = questModel.current + "/" + questModel.target;
		rewardLabel.text = Main.instance.HumanReadableValueCount(questModel.reward);
		claimButton.isEnabled = questModel.current >= questModel.target && !questModel.isClaim;
		claimedGo.SetActive(questModel.isClaim);
	}

	public void Claim()
	{
		Main.instance.ClaimQuest(questModel);
	}

	public void PrepareForDestroy()
	{
		Main.instance.UpdateQuest -= UpdateItem;
	}
}
