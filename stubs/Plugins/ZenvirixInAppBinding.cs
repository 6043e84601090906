// Stand-in for the Zenvirix in-app billing binding (Android): no store here, so a request is only recorded and nothing is ever bought.
using UnityEngine;

public static class ZenvirixInAppBinding
{
    public static string lastMessage;

    public static void sendMessage(string message)
    {
        lastMessage = message;
        Debug.Log("ZenvirixInAppBinding.sendMessage: " + message);
    }
}
