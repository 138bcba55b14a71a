using System;
using System.Collections.Generic;
using System.Text;

public static class OGServerRESTUtils
{
    /// <summary>
    /// Headers for a call to OGServer: the api key, the environment ("live" or "staging") and a
    /// signature over the method, the tokens and the time, keyed with the api key.
    /// </summary>
    public static Dictionary<string, string> GetServerRestHeaderWithAuth(string httpMethod, string environment, List<string> tokenValues)
    {
        string timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        string toSign = httpMethod + ":" + string.Join(",", tokenValues) + ":" + timestamp + ":" + OGKey.OGServerApiKey;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("api_key", OGKey.OGServerApiKey);
        headers.Add("environment", environment);
        headers.Add("timestamp", timestamp);
        headers.Add("Authorization", "OG " + OGCryptoUtils.GenerateMd5Hash(Encoding.UTF8.GetBytes(toSign)));
        return headers;
    }
}
