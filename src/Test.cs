/*
 * Singleton whose IsTest starts true and is set false by Initialize.
 */
using UnityEngine;
public class Test : MonoSingleton<Test>
{
    public bool IsTest = true;

    protected override void Initialize()
    {
        IsTest = false;

    }
}
