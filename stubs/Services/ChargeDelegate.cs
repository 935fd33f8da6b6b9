// Stand-in for the billing SDK's ChargeDelegate: no payment channel here; Init registers nothing and nothing is paid.
using UnityEngine;

public class ChargeDelegate : MonoBehaviour
{
    public void Init()
    {
        Debug.Log("ChargeDelegate.Init: no billing channel");
    }
}
