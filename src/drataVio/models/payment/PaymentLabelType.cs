using drataVio.core;

namespace drataVio.models.payment
{
    ///<summary>
    /// Cooresponds to merc.payment.model.PurchaseLableType as defined on server.
    ///</summary>
    public enum PaymentLabelType
    {
        /// <summary>
        /// None is 0, so an unset label field reads as no label.
        /// </summary>
        None,
        Best,
        Hot,
        Famous,
        Collection,
        Expire
    }
}
