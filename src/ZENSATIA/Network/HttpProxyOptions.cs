namespace ZENSATIA.Network
{
    /// <summary>
    /// Settings for connecting through an HTTP proxy or tunnelling through it.
    /// </summary>
    internal struct HttpProxyOptions
    {
        // tunnelling toards the target server
        // endpoint in tunneling http headers
        public string TargetUrl;
        // when forwarding a GET request to a proxy, the address of proxy connection... url must contain proxy address
        // used only when forwarding a GET request to a proxy
        public string ProxyUrl;
        public int TargetPort;
        public int ProxyPort;
        public string HttpVersion;
        public string UserName;
        public string Password;
        public string NtlmUserDomain;
    }
}
