// Stand-in for China Mobile's billing plug-in (CmBillingAndroid): no payment is taken; every billing answers
// "not paid" on the next frame, through SendMessage as the plug-in does.
using System;
using UnityEngine;

/// <summary>
/// The billing plug-in. DoBilling answers "billingIndex|2" (failed) on the next frame to callbackMethod of the
/// object named gameObjectName.
/// </summary>
public class CmBillingAndroid
{
    private static CmBillingAndroid mInstance = new CmBillingAndroid();

    public static CmBillingAndroid Instance { get { return mInstance; } }

    public void InitializeApp()
    {
    }

    public void Exit()
    {
    }

    public bool IsMusicEnabled()
    {
        return true;
    }

    public void DoBilling(bool isRepeated, bool useSms, string billingIndex, string cpParam, string gameObjectName, string callbackMethod)
    {
        Console.WriteLine("CmBilling: billing " + billingIndex);
        PluginHost.Later(() =>
        {
            Console.WriteLine("CmBilling: billing " + billingIndex + " not paid");
            GameObject go = GameObject.Find(gameObjectName);
            if (go != null)
            {
                go.SendMessage(callbackMethod, billingIndex + "|2");
            }
        });
    }
}
