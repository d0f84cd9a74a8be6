using System;

namespace Rx.Entities
{
    public class PlaidEntity
    {
        public string PublicToken { get; set; }

        public string AccountId { get; set; }
    }

    // Plaid
    public class ExchangeTokenRequest : SerializableContent
    {
        /// <summary>
        /// The JsonProperty names set the wire field names, so they must stay as the Plaid API
        /// expects.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("public_token")]
        /// <summary>
        /// The public token that will be exchanged for an access token.
        /// </summary>
        public string PublicToken { get; set; }

        /// <summary>
        /// Your Plaid API 'client_id'. The client_id is required and may be provided either in the PLAID-CLIENT-ID header or as part of a request body.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// Your Plaid API 'secret' field. The secret is required and may be provided either in the PLAID-SECRET header or as part of a request body.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("secret")]
        public string Secret { get; set; }
    }

    /// <summary>
    /// This request carries the access token and account id together; the account must belong to
    /// that token.
    /// </summary>
    public class StripeTokenRequest : SerializableContent
    {
        /// <summary>
        /// Your Plaid API 'access_token' field. The access_token is required and may be provided either in the PLAID-ACCESS-TOKEN header or as part of a request body.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Your Plaid API 'client_id'. The client_id is required and may be provided either in the PLAID-CLIENT-ID header or as part of a request body.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// Your Plaid API 'secret' field. The secret is required and may be provided either in the PLAID-SECRET header or as part of a request body.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("secret")]
        public string Secret { get; set; }

        /// <summary>
        /// The account_id of an Item. All subsequent requests must use an account_id associated with the provided access_token.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("account_id")]
        public string AccountId { get; set; }
    }

    /// <summary>
    /// These are plain settings with no JSON names, so they are not sent as a request body in this
    /// form.
    /// </summary>
    public class PlaidCredentials
    {
        public string Secret { get; set; }

        public string ClientId { get; set; }

        public string PublicKey { get; set; }

        public string AccessToken { get; set; }
    }

    /// <summary>
    /// Class RequestBase.
    /// </summary>
    public abstract class RequestBase : SerializableContent
    {
        /// <summary>
        /// Gets or sets the secret.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("secret")]
        public string Secret { get; set; }

        /// <summary>
        /// Gets or sets the client_id.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the access_token.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }

    /// <summary>
    /// SerializableContent
    /// </summary>
    public abstract class SerializableContent
    {
        /// <summary>
        /// Converts to JSON.
        /// </summary>
        /// <returns>System.String.</returns>
        public virtual string ToJson()
        {
            // Dates are written as day only, so any time part is dropped, and nulls follow the
            // field below.
            var setting = new Newtonsoft.Json.JsonSerializerSettings()
                          {
                              DateFormatString = "yyyy-MM-dd",
                              NullValueHandling = NullValueHandling,
                              Formatting = Newtonsoft.Json.Formatting.None,
                          };
            // The object is serialized through this, so derived classes and their JsonProperty
            // names are used.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, setting);
        }

        /// <summary>
        /// The Action Plaid takes when handling null fields.
        /// </summary>
        protected Newtonsoft.Json.NullValueHandling NullValueHandling =
            Newtonsoft.Json.NullValueHandling.Ignore;
    }

    /// <summary>
    /// The serialization constructor below lets the exception be rebuilt when Serializable data is
    /// read back.
    /// </summary>
    [Serializable]
    public class PlaidExceptionEntity : Exception
    {
        public PlaidExceptionEntity()
        {
        }

        public PlaidExceptionEntity(string message) : base(message)
        {
        }

        public PlaidExceptionEntity(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Only the base exception data is restored here; ErrorType, ErrorCode and DisplayMessage
        /// are not put into or read from SerializationInfo.
        /// </summary>
        protected PlaidExceptionEntity(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// These JsonProperty names let a Plaid error body be read into the exception's fields.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("error_type")]
        public string ErrorType { get; set; }

        [Newtonsoft.Json.JsonProperty("error_code")]
        public string ErrorCode { get; set; }

        [Newtonsoft.Json.JsonProperty("display_message")]
        public string DisplayMessage { get; set; }
    }
}
