using System;
using BestHTTP.Extensions;

namespace BestHTTP
{
    /// <summary>
    /// Called for every redirect response to a request. Should return true to allow the HTTPManager to redirect to the new Uri, or false to process the reponse as-is. Only called if 
    /// <see cref="HTTPRequest.RedirectCount"/> is bigger than zero.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
