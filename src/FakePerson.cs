/*
 * Serializable record of one generated player profile; avatarFromResources defaults to true.
 */
using UnityEngine;
using System;
[Serializable]
public class FakePerson 
{
    public string name;
    public string lastName;
    public string userName;
    public string gender;

    public string countryName;
    public string countryCode;

    public string avatarLocation;

    public bool avatarFromResources = true;
}
