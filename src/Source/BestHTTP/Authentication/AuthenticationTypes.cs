using System;

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        /// <summary>
        /// The Authorization Type is unknown by this plugin. Unhanlded by the plugin itself. If you want to sent it, must constuct the header by yourself.
        /// If the value is read back by the plugin, it means that its request is failed to authenticate and you manually have to create the next HTTP Request 
        /// - with the right Authentication Header constructed - to retry the request.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The Basic Authentication. https://tools.ietf.org/html/rfc7617
        /// 
        /// Username and Password must be set to the respective property of the DigestStore. Construction and parsing of the header are done by the plugin.
        /// Further requests to the same host will automatically sent this header with the right Username and Password.
        /// </summary>
        Basic = 1,

        /// <summary>
        /// The Digest Authentication. https://tools.ietf.org/html/rfc7616
        /// After making the request to the server, if it returns that your auth has failed the library will sent automatically the request with the required authentication 
        /// header constructed.
        /// 
        /// NOTE: Only quality of protections (qop) auth mode supported (auth-int is not).
        /// 
        /// Unsupported directive(s):
        /// * domain
        /// * stale
        /// 
        /// Parsed directive(s) but currently have no use:
        /// * opaque
        /// * algorithm
        /// 
        /// Implemented according to:
        /// * RFC2617: https://tools.ietf.org/html/rfc2617
        /// * RFC7616: https://tools.ietf.org/html/rfc7616
        /// </summary>
        Digest = 2
    }
}
