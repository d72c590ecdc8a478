// Gley Easy IAP plugin: its enums, moved unchanged from src/Packages/IAP/Code/IAP.cs so that the billing stand-in (IAPManager.cs) can use them.
public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

public enum IAPOperationStatus
    {
        Success,
        Fail
    }

public enum ShopProductNames
{
    ExtraLife
}
