/*
 * An editor-created asset holding a version key, a numeric version and its display name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Version", menuName = "CardTemplate/Version", order = 100)]
public class VersionsSO : ScriptableObject
{
    public string versionKey = string.Empty;
    public int currentVersion = 1;
    public string currentVersionName = "1.0";
}
