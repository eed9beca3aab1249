/*
 * Plays a click sound chosen by the button's type each time ButtonClicked runs. Standard,
 * affirmative and negative sounds play at once, the coin-collect sound after half a second, and
 * NoEffect plays nothing. Without a sound manager instance, no type plays anything.
 */
using UnityEngine;

public class StandardButtonScript : MonoBehaviour
{

    public enum TypeOfButton
    {
        Standard, Affirmative, Negative, CollectRewardCoins, NoEffect
    }

    public TypeOfButton typeOfButton;


    public void ButtonClicked()
  {
        if(SoundManager.instance!=null)
        {
            switch (typeOfButton)
            {
                case TypeOfButton.Standard:
                   
                    SoundManager.instance.PlaySound(SoundType.STANDARD_BUTTON);
                    break;
                case TypeOfButton.Affirmative:
                    
                    SoundManager.instance.PlaySound(SoundType.AFFIRMATIVE_BUTTON);
                    break;
                case TypeOfButton.Negative:                   
                    SoundManager.instance.PlaySound(SoundType.NEGATIVE_BUTTON);
                    break;
                case TypeOfButton.CollectRewardCoins:
                    
                    // The half-second delay is handed to the sound manager rather than waited for
                    // here.
                    SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS,0.5f);
                    break;
                case TypeOfButton.NoEffect:
                    
                    break;
                default:

                    break;
            }
        }
    }
}
