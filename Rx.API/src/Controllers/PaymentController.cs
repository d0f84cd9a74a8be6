/*
 * Charges a card through Stripe for the signed-in user, then records who the card was sent to and
 * logs the charge result. Charge sets the Stripe API key from configuration. It then either turns
 * the card token into a Stripe customer and charges that customer (when ToSaveCard is true), or
 * charges the token directly. Both paths go through StripeChargeService, which scales the amount
 * to cents and yields null instead of throwing. A non-null charge leads to inserting the receiver
 * details through the user repository, then a payment log row that points at the new receiver's
 * id. The inherited UserId and EmailId tag the customer, the charge and both stored records.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Rx.API.Logging;
using Rx.Data.Interfaces;
using Rx.Entities;
using Stripe;
using System;
using System.Threading.Tasks;

namespace Rx.API.Controllers
{
    /// <summary>
    /// class to control api/payment requests 
    /// </summary>
    [Authorize]
    public class PaymentController : BaseController
    {
        private readonly IPaymentRepository _paymentRepository;
        private readonly IUserRepository _userRepository;
        private readonly IConfiguration _configuration;

        public PaymentController(IPaymentRepository paymentRepository, IConfiguration configuration,IUserRepository userRepository)
        {
            _paymentRepository = paymentRepository;
            _configuration = configuration;
            _userRepository = userRepository;
        }

        /// <summary>
        /// The amount arrives in whole currency units and is converted only inside
        /// StripeChargeService. The result is the status from InsertPaymentLog when a charge object
        /// comes back, and Success false with a fixed message when it does not. Exceptions raised
        /// here are logged and rethrown.
        /// </summary>
        [HttpPost("Charge")]
        public async Task<StatusEntity> Charge(PaymentCardDetailsEntity cardDetails)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                // The key is set on the static StripeConfiguration, so it must be in place before
                // any Stripe service below is created.
                StripeConfiguration.SetApiKey(_configuration.GetValue<string>("StripeApiKey"));
                StripeCharge charge = null;
                if (cardDetails.ToSaveCard == true)
                {
                    // Creates a Stripe customer holding the token's card and stores its id against
                    // the user. The charge below then bills that customer instead of the raw
                    // token.
                    string customerId = SaveCardDetails(cardDetails);
                    var options = new StripeChargeCreateOptions
                    {
                        // set this amount higher in test card, 
                        // to check failure payment due to `card_declined` insufficient fund.
                        Amount = cardDetails.Amount,
                        Currency = cardDetails.Currency,
                        Description = EmailId,
                        CustomerId = customerId,
                    };
                    charge = StripeChargeService(options);
                }
                else
                {
                    // An unsaved card is charged straight from its token, with no customer object
                    // created.
                    var options = new StripeChargeCreateOptions
                    {
                        // set this amount higher in test card, 
                        // to check failure payment due to `card_declined` insufficient fund.
                        Amount = cardDetails.Amount,
                        Currency = cardDetails.Currency,
                        Description = EmailId,
                        SourceTokenOrExistingSourceId = cardDetails.Token
                    };
                    charge = StripeChargeService(options);
                }

                // A null charge means the Stripe call threw inside StripeChargeService, where the
                // exception was already logged.
                if (charge != null)
                {
                    #region save receiverdetails
                    // The sender is always taken from the signed-in user, overriding any SentBy
                    // value in the request body.
                    cardDetails.ReceiverDetails.SentBy = UserId;
                    StatusEntity receiverstatus = _userRepository.InsertCardReceiverDetails(cardDetails.ReceiverDetails);
                    // ID stays Guid.Empty when the receiver insert fails, so the payment log is
                    // still written, just without a receiver link.
                    Guid ID = Guid.Empty;
                    if (receiverstatus.Success)
                    {
                        // On success the repository returns the new receiver's id as text in
                        // Message. A Message that is not in Guid format makes this constructor
                        // throw, which lands in the catch below.
                        ID = new Guid(receiverstatus.Message);
                    }
                    #endregion

                    status = InsertPaymentLog(charge, ID);
                }
                else
                {
                    status.Success = false;
                    status.Message = "Error in payment processing";
                    return status;
                }

                return status;
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("PaymentController", "Charge", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Changes options.Amount in place before sending, so each options object must pass through
        /// here only once. Any exception, including a declined card reported by Stripe, is logged
        /// and turned into a null result.
        /// </summary>
        private StripeCharge StripeChargeService(StripeChargeCreateOptions options)
        {
            try
            {
                var service = new StripeChargeService();
                // For example, an Amount of 25 becomes 2500, which Stripe reads as 25.00 in the
                // given currency.
                options.Amount = (options.Amount * 100); // convert dollar to cents
                return service.Create(options);
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("PaymentController", "StripeChargeService", ex);
                return null;
            }
        }

        /// <summary>
        /// Creates a Stripe customer whose description is the user's email and whose source is the
        /// card token. It then saves the customer id with the card's id, last four digits and
        /// expiry through UpdateStripeCustomerID. It returns the customer id only when that save
        /// succeeds, and null otherwise. Exceptions are logged here, rethrown, and logged again by
        /// Charge.
        /// </summary>
        private string SaveCardDetails(PaymentCardDetailsEntity cardDetails)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                StripeConfiguration.SetApiKey(_configuration.GetValue<string>("StripeApiKey"));

                var customer_options = new StripeCustomerCreateOptions
                {
                    Description = EmailId,
                    SourceToken = cardDetails.Token
                };
                var service = new StripeCustomerService();
                StripeCustomer cus = service.Create(customer_options);

                UserCardDetailsEntity userCardDetails = new UserCardDetailsEntity()
                {
                    UserId = UserId,
                    CustomerId = cus.Id,
                    CardId = cardDetails.CardId,
                    Last4 = cardDetails.Last4,
                    ExpirationMonth = cardDetails.ExpirationMonth,
                    ExpirationYear = cardDetails.ExpirationYear
                };

                status = _paymentRepository.UpdateStripeCustomerID(userCardDetails);
                if (status.Success)
                    return cus.Id;
                else
                    return null;
            }
            catch (Exception ex)
            {
                SerilogLogging.LogException("PaymentController", "SaveCardDetails", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Copies the charge's status, paid flag, failure text, receipt number, amount, currency
        /// and Outcome fields into a log entity, then inserts it. Any exception, StripeException or
        /// otherwise, is caught and dropped, so the caller then gets the initial Success false
        /// status with an empty Message.
        /// </summary>
        private StatusEntity InsertPaymentLog(StripeCharge charge, Guid receiverId)
        {
            StatusEntity status = new StatusEntity(false, "");
            try
            {
                PaymentLogEntity paymentLogEntity = new PaymentLogEntity();
                paymentLogEntity.UserId = UserId;
                paymentLogEntity.Status = charge.Status;
                paymentLogEntity.Paid = charge.Paid;
                paymentLogEntity.FailureMessage = charge.FailureMessage;
                paymentLogEntity.seller_message = charge.Outcome.SellerMessage;
                paymentLogEntity.Currency = charge.Currency;
                // This is the amount as Stripe reports it, which is in cents, so a charge of 25 is
                // logged as 2500.
                paymentLogEntity.Amount = charge.Amount;
                paymentLogEntity.RefID = charge.Id;
                paymentLogEntity.ReceiverID = receiverId;
                paymentLogEntity.ReceiptNumber = charge.ReceiptNumber;
                paymentLogEntity.outcome_network_status = charge.Outcome.NetworkStatus;
                paymentLogEntity.outcome_risk_level = charge.Outcome.RiskLevel;
                paymentLogEntity.outcome_type = charge.Outcome.Type;

                status = _paymentRepository.InsertPaymentLog(paymentLogEntity);
            }
            catch (StripeException)
            {

            }
            catch (Exception)
            {

            }

            return status;
        }
    }
}
