// Stand-in for DataEye's analytics SDK (DCAgent, DCAccount, DCEvent): nothing is sent; each call is logged.
using UnityEngine;

public static class DCAgent
{
    public static void onPause()
    {
        Debug.Log("DCAgent.onPause");
    }

    public static void onResume()
    {
        Debug.Log("DCAgent.onResume");
    }
}

public static class DCAccount
{
    public static void login()
    {
        Debug.Log("DCAccount.login");
    }
}

public static class DCEvent
{
    public static void onEventCount(string eventId)
    {
        Debug.Log("DCEvent.onEventCount " + eventId);
    }
}
