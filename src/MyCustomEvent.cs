/*
 * A serializable UnityEvent with one string argument, so it can be wired up in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class MyCustomEvent : UnityEvent<string>
{
   
}
