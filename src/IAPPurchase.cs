using UnityEngine;

/// <summary>
/// Billing of the one product, the no-ads purchase.
/// </summary>
public static class IAPPurchase
{
	public const string NO_ADS_PRODUCT_ID = "no_ads";

	public static void initialize_iap_purchase() {
		Billing.initialize( NO_ADS_PRODUCT_ID, ( bool _ready ) => {
			Debug.Log( "IAP ready: " + _ready );
		} );
	}

	/// <summary>
	/// Only a paid answer removes the ads.
	/// </summary>
	public static void try_buy_product() {
		Billing.buy( NO_ADS_PRODUCT_ID, ( bool _paid ) => {
			Debug.Log( "IAP " + NO_ADS_PRODUCT_ID + " paid: " + _paid );

			if( _paid ) {
				Def.on_no_ads_purcashe_success();
			}
		} );
	}
}
