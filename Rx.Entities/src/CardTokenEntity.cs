/*
 * Pairs a card identifier with the token that stands for that card.
 */
namespace Rx.Entities
{
    public class CardTokenEntity
    {
        public string CardId { get; set; }

        public string Token { get; set; }
    }
}
