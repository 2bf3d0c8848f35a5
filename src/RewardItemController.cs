/*
 * Shows one referral reward: how many invites it needs, its name and its quantity. Claiming only
 * shows the Claimed marker.
 */
using UnityEngine;

public class RewardItemController : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel NameLabel;
	public UILabel AmountLabel;
	public GameObject Claimed;

	private string displayName;
	private ThriftDataModel.CampaignGift reward;

	public void Initialize(string displayName, ThriftDataModel.CampaignGift reward) {
		this.displayName = displayName;
		this.reward = reward;
		// The wording follows the count: 1 gives "Refer 1 friend" and 3 gives "Refer 3 friends".
		TitleLabel.text = "Refer " + reward.InviteNum.ToString() + (reward.InviteNum==1?" friend":" friends");
		NameLabel.text = displayName;
		AmountLabel.text = "x" + reward.Quantity.ToString();
	}

	public void OnClaim() {
		// Only the marker is changed. No request is made from here.
		Claimed.SetActive(true);
	}
}
