using System;
using System.Text;

namespace Rx.API.Helper
{
    public static class EncryptDecrypt
    {
        /// <summary>
        /// The stored password format: the UTF-8 bytes of the text, in Base64.
        /// </summary>
        public static string Base64EncodingMethod(string data)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
        }
    }
}
