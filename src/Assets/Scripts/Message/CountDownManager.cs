/*
 * Runs a callback once after a delay in seconds, through a coroutine that waits with
 * WaitForSeconds and then invokes it.
 */
using WelbeTec.DesignPattern;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountDownManager : MonoSingleton<CountDownManager>
{
    public void AddCountDownEvent(float second, Action act)
    {
        CoroutineManager.StartCoroutineEx(DoCountDown(second, act));
    }

    private IEnumerator DoCountDown(float second, Action act)
    {
        yield return new WaitForSeconds(second);
        act();
    }
}
