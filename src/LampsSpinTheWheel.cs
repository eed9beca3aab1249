/*
 * Animates three rows of 15 dots, each row a child holding 15 dot children, with a
 * self-rescheduling Invoke loop. While the wheel spins, MoveDots selects every third dot and
 * shifts the pattern by one each 0.2 s. While idle, SwitchDots alternates even and odd dots every
 * 0.4 s. StartSpinning and WheelStopped only flip a flag that the next tick reads. A selected dot
 * shows its second child and hides its first; the others do the reverse.
 */
using UnityEngine;

public class LampsSpinTheWheel : MonoBehaviour
{
    public static float speedOfWheel = 4f;

    private int counterDots = 0;
    private bool evenDotsLit = true;

    private bool wheelIsSpinning = false;

    // Start is called before the first frame update
    void Start()
    {
        MoveDots();
    }

    public void StartSpinning()
    {
        wheelIsSpinning = true;
    }

    public void WheelStopped()
    {
        wheelIsSpinning = false;
    }

    private void MoveDots()
    {
        // counterDots cycles 1, 2, 0, moving the lit pattern one dot per call.
        counterDots++;

        if (counterDots == 3)
        {
            counterDots = 0;
        }

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                Transform dot = this.transform.GetChild(i).GetChild(j);

                // Example: with counterDots 1, dots 1, 4, 7, 10 and 13 are selected. For j below
                // counterDots the C# remainder is negative (j 0 gives -1), so those dots stay
                // unselected.
                if ((j - counterDots) % 3 == 0)
                {
                    dot.GetChild(0).gameObject.SetActive(false);
                    dot.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    dot.GetChild(0).gameObject.SetActive(true);
                    dot.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        if (wheelIsSpinning)
        {
            CallMoveAgain();
        }
        else
        {
            CallSwitchAgain();
        }
    }

    private void SwitchDots()
    {
        evenDotsLit = !evenDotsLit;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                Transform dot = this.transform.GetChild(i).GetChild(j);

                if ((evenDotsLit && (j % 2 == 0)) || ((!evenDotsLit) && (j % 2 == 1)))
                {
                    dot.GetChild(0).gameObject.SetActive(false);
                    dot.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    dot.GetChild(0).gameObject.SetActive(true);
                    dot.GetChild(1).gameObject.SetActive(false);
                }
            }
        }


        if (wheelIsSpinning)
        {
            CallMoveAgain();
        }
        else
        {
            CallSwitchAgain();
        }
    }


    private void CallMoveAgain()
    {
        Invoke("MoveDots", 0.2f);
    }

    private void CallSwitchAgain()
    {
        Invoke("SwitchDots", 0.4f);
    }
}
