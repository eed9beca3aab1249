/*
 * Holds one achievement's platform IDs and step counts together with its quest state as an
 * editable asset. IncreaseQuestGoal advances progress only while isQuestActive is set and marks
 * completion through CompleteQuest. GetQuestProgress reads the same fields back as a fraction from
 * 0 to 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "achievement", menuName = "CardTemplate/Create Achievement", order = 11)]
public class AchievementSO : ScriptableObject
{
    [Header("AchievementData")]
    public string name;

    [SerializeField]
    public string googleAchID;
    [SerializeField]
    public string appleAchID;
    public int achievementCurrentSteps;
    public int achievementTotalSteps;
    public int achievementPoints;
    public bool achievementIsIncremental;

    public bool achievementIsUnlocked;
    public bool achievementIsRevealed;
    public bool achievementIsCompleted;

    [Header("QuestData")]
    public bool isQuestActive;

    /// <summary>
    /// Returns true when this call leaves the quest completed. With 3 total steps, calls one and
    /// two return false and call three returns true. Later calls keep adding steps and keep
    /// returning true. A non-incremental quest returns true on every active call.
    /// </summary>
    public bool IncreaseQuestGoal()
    {
        if (isQuestActive == false)
        {
            return false;
        }

        if (achievementIsIncremental == true)
        {
            achievementCurrentSteps += 1;

            if (achievementCurrentSteps >= achievementTotalSteps)
            {
                CompleteQuest();
                return true;
            }
        }
        else
        {
            CompleteQuest();
            return true;
        }
        return false;
    }

    private void CompleteQuest()
    {
        achievementIsCompleted = true;
    }

    /// <summary>
    /// Returns -1 for an inactive quest and clamps progress to 1. With zero total steps, as for a
    /// non-incremental quest, progress is 1 once completed and 0 before.
    /// </summary>
    public float GetQuestProgress()
    {
        if (isQuestActive == false)
        {
            return -1;
        }
        if (achievementTotalSteps == 0)
        {
            return achievementIsCompleted ? 1f : 0f;
        }

        // For example, 3 of 4 steps gives 0.75, and 5 of 4 gives 1.25 before the clamp below.
        float currentProgress = (float)achievementCurrentSteps / (float)achievementTotalSteps;
        if (currentProgress > 1f)
        {
            currentProgress = 1f;
        }
        return currentProgress;
    }
}
