/*
 * Holds a LAN match's host address, port and display name, built from a sender address and a data
 * string.
 */
using UnityEngine;

public struct LanConnectionInfo
{

    public string ipAddress;
    public int port;
    public string name;

    public LanConnectionInfo(string fromAddress, string data)
    {
        // Keeps the text after the last colon, or the whole string when there is none.
        ipAddress = fromAddress.Substring(fromAddress.LastIndexOf(":") + 1, fromAddress.Length - (fromAddress.LastIndexOf(":") + 1));

        string portStr = data.Substring(data.LastIndexOf(":") + 1, data.Length - (data.LastIndexOf(":") + 1));
        // A non-numeric port leaves port at 0.
        int.TryParse(portStr, out port);

        name = "local";
    }

}
