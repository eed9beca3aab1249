/*
 * Asset describing one external app: its list entry, its bundle identifiers with a separate one
 * for iOS, and flags for install state and iOS availability.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "externalApp", menuName = "CardTemplate/Create External App", order = 31)]
public class ExternalAppsSO : ScriptableObject
{
    public CheckExternalApps.appList appName;
    public string appBundle;
    public string[] appBundle2;
    public string appBundleIOS;
    public bool installed;
    public bool defaultHas;
    public bool disabledForIOS;

}
