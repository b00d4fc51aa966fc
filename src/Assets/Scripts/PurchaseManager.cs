/*
 * Connects the store for the no-ads and donation product ids and passes its results to
 * SPASAdManager. InitBasicProduct must come first, since until then both ids are empty. Once the
 * store connects, the ad manager checks for no-ads. Only a successful no-ads purchase is passed
 * on; a failed one does nothing.
 */
using UnityEngine;

namespace PelbeLor
{
	public class PurchaseManager : Library.Unity.TMonoSingleton<PurchaseManager>
	{
	#region Variable
		private string m_noAdsProductId = string.Empty;
		private string m_donationProductId = string.Empty;
	#endregion

	#region Public API
		public override void Initialize()
		{
		}

		public void InitBasicProduct(string noAdsProductId, string donationProductId)
		{
			m_noAdsProductId = noAdsProductId;
			m_donationProductId = donationProductId;

			Store.instance.Connect(new string[] { m_noAdsProductId, m_donationProductId }, OnStoreConnected);
		}

		public void OnStoreConnected()
		{
			SPASAdManager.Instance.CheckNoAds();
		}

		public bool IsNoAdsPurchased()
		{
			return Store.instance.IsPurchased(m_noAdsProductId);
		}

		public void PurchaseNoAds()
		{
			Store.instance.Purchase(m_noAdsProductId, OnNoAdsPurchased);
		}

		public void OnNoAdsPurchased(bool isPurchased)
		{
			if (isPurchased)
			{
				SPASAdManager.Instance.OnNoAdsPurchase();
			}
		}
	#endregion
	}
}
