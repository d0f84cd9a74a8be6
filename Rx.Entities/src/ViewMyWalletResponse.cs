namespace Rx.Entities
{
    /// <summary>
    /// The wallet has the same rows as the received cards: one per user and pharmacy.
    /// </summary>
    public class ViewMyWalletResponse : ViewMyReceivedCardsResponse
    {
    }
}
