using Soomla.Store;

//Goods of the store
public class ShopAssets : IStoreAssets
{
	//Lifetime good bought with the market that removes the ads
	public static LifetimeVG NO_ADS_LTVG = new LifetimeVG("no_ads_id");

	public PurchasableVirtualItem[] GetGoods()
	{
		return new PurchasableVirtualItem[] { NO_ADS_LTVG };
	}
}
