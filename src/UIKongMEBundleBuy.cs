/*
 * Shows the price of the kong bundle offer and starts a purchase, hiding itself after a successful
 * purchase once the bundle's reward can no longer be applied.
 */
using UnityEngine;
using Logic;
using UnityEngine.UI;

public class UIKongMEBundleBuy : MonoBehaviour {

#region SerializeFields
	[SerializeField]
	private Text m_price;
	[SerializeField]
	[HeavyDutyInspector.Comment("Should reference a Theme offer in offermanager")]
	private string m_offerId = string.Empty;
#endregion

	private void Start()
	{
		// Subscribed in Start and removed in OnDestroy, so the handler stays attached even while
		// the object is disabled.
		Game.StoreManager.OnProductPurchased += OnProductPurchased;
	}

	private void OnDestroy()
	{
		Game.StoreManager.OnProductPurchased -= OnProductPurchased;
	}

#region MethodsPublic
	public void OnEnable()
	{
		if(Game.Offers.GetKongMeBundle().NotNull ())
		{
			m_price.text = Game.Offers.GetKongMeBundle().DisplayedPurchaseCost;
		}
		else
		{
			m_price.text = "---";
		}
	}

	void OnProductPurchased(bool result, string productId)
	{
		// Reacts to any successful purchase, not only this offer's product id.
		if(result && Game.Offers.GetKongMeBundle().NotNull() && !Game.Offers.GetKongMeBundle().CanRewardBeApplied())
		{
			gameObject.SetActive(false);
		}
	}

	void Update(){
	}

	public void Buy()
	{
		if(Game.Offers.CoinScreenOfferPurchase(m_offerId))
		{

		}
	}

#endregion
}
