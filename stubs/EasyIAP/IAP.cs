// Gley Easy IAP plugin: its enums, moved from src/Packages/IAP/Code/IAP.cs so that the billing stand-in (IAPManager.cs) can use them (only those the code uses).
public enum IAPOperationStatus
    {
        Success,
        Fail
    }

public enum ShopProductNames
{
    ExtraLife
}
