/*
 * Fills one progress panel with coins, diamonds, level and an XP bar sized against the XP needed
 * to level up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseProgressSettingns : MonoBehaviour
{
    public LevelSettingsSO levelSettings;
    public Text coinsStateText;
    public Text diamondsStateText;
    public Text levelStateText;
    public Text xpStateText;
    public RectTransform fillTransform;

    public void SetCurrentState(int coins, int diamonds, int level, int xp)
    {
        coinsStateText.text = coins.ToString();
        diamondsStateText.text = diamonds.ToString();
        levelStateText.text = level.ToString();
        int amountOfXpForLevelUp = 0;
        // For a level of at least count minus one, for example 9 of 10, the threshold comes from
        // the default level instead of level + 1.
        if (level >= levelSettings.GetLevelsCount() - 1)
        {
            amountOfXpForLevelUp = levelSettings.GetDefaultLevel().amountOfXPToLevelUp;
        }
        else
        {
            LevelConfig lvl = levelSettings.GetLevel(level + 1);
            amountOfXpForLevelUp = lvl.amountOfXPToLevelUp;
        }
        xpStateText.text = xp.ToString() + "/" + amountOfXpForLevelUp.ToString();
        float xpFraction = (float)xp / amountOfXpForLevelUp;
        // The bar runs from 45 to 575 wide: 50 of 200 XP gives 0.25 * 530 + 45 = 177.5. A zero
        // threshold makes the float division give Infinity or NaN.
        float fillWidth = xpFraction * 530 + 45;
        fillTransform.sizeDelta = new Vector2(fillWidth, 54);
    }
}
