// Stand-in for BestHTTP's HTTPResponse: the status code and body of a finished request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly byte[] data;
        private string dataAsText;

        /// <summary>
        /// Given status and body ready-made; BestHTTP's reads them off the connection.
        /// </summary>
        public HTTPResponse(int statusCode, byte[] data)
        {
            StatusCode = statusCode;
            this.data = data;
        }

        public int StatusCode { get; private set; }

        public string DataAsText
        {
            get
            {
                if (dataAsText == null && data != null)
                {
                    dataAsText = Encoding.UTF8.GetString(data);
                }
                return dataAsText;
            }
        }
    }
}
