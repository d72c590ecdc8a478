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
