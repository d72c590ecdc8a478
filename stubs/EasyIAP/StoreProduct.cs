// Stand-in for Gley Easy IAP's StoreProduct (the plugin is absent here): a store product as the billing stand-in reports it.
public class StoreProduct
{
	public string productName;
	public bool active;
	public string localizedPriceString = "-";
}
