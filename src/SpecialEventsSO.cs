/*
 * An editor-created asset describing a special event: its name, an index, an active flag, and
 * start and end day and month, limited in the inspector by Range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "event", menuName = "CardTemplate/SpecialEvent", order = 3)]
public class SpecialEventsSO : ScriptableObject
{
    public string specialEventName;
    public int xmlIndex;
    public bool nextYear;
    public bool isEventActive;

    [Range(1, 31)]
    public int startingDay = 1;
    [Range(1, 12)]
    public int startingMonth = 1;
    [Range(1, 31)]
    public int endingDay = 1;
    [Range(1, 12)]
    public int endingMonth = 1;
}
