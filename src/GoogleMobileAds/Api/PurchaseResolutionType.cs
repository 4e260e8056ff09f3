namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a result type to be recorded when handling a custom in-app purchase in app.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Indicates an unknown error occured in handling the purchase.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates the purchase was succesful and the user may be given its benefits.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates the user has canceled the purchase.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates the SKU provided is invalid and not recognized by the app.
        /// </summary>
        InvalidProduct,
    }
}
