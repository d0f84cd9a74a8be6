namespace Rx.API.Helper
{
    public class AppSettings
    {
        /// <summary>
        /// The key that signs and validates bearer tokens.
        /// </summary>
        public string Secret { get; set; }
    }
}
