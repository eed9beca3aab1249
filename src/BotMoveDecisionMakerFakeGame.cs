/*
 * Drives the bot's moves in a card game against one player: each move either attacks or adds cards
 * onto the talon, defends against cards there, takes them, passes, or gives. MakeDecision is the
 * entry point. It cancels any decision still pending, then tries a full brute-force defence plan
 * (MakePreDicision), then the optional automatic pass or give, and otherwise starts the
 * DecisionProces coroutine. Every action runs after a delay from GetWaitTime, Invoke or a
 * coroutine, and most report back through MatchControllFakeGame.instance.BotPlayedHisMove. The
 * fields botIsAttacking, playerClickedTake and timeFromLastDecision are shared by all of these
 * paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BotMoveDecisionMakerFakeGame : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the bot; a later instance's Awake overwrites it.
    /// </summary>
    public static BotMoveDecisionMakerFakeGame instance;
    public HandHolder botHandHolder;
    public HandHolder playerHandHolder;
    public TalonControllerFakeGame talonController;
    [HideInInspector]
    public bool botIsAttacking;
    /// <summary>
    /// While attacking, true means the player chose to take; the bot then adds no cards and gives.
    /// It is reset to false before each give.
    /// </summary>
    public bool playerClickedTake = false;
    /// <summary>
    /// Time.realtimeSinceStartup at the end of the last bot move; GetWaitTime measures the pause
    /// since then.
    /// </summary>
    public float timeFromLastDecision;
    /// <summary>
    /// Kept so that MakeDecision can stop a defence plan that is still being played card by card.
    /// </summary>
    IEnumerator coroutinePlay;
    IEnumerator coroutineTake;

    /// <summary>
    /// DecideAttackingCards reads this for the opening attack: 1 leads with hand card 0 and 2 uses
    /// NormalAttackWhenEmptyTalon. Any other value leaves the opening list empty.
    /// </summary>
    int difficulty = 2;

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Public entry point for a new bot move. It does nothing once the match is finished. Anything
    /// already scheduled is cancelled first, so a new call replaces a decision in flight instead of
    /// stacking on top of it.
    /// </summary>
    public void MakeDecision()
    {
        if (MatchControllFakeGame.instance.gameIsFinished)
        {
            return;
        }
        Debug.Log("MakeDecision");
        // DecisionProces is started by name at the end of this method, so stopping it by name here
        // reaches that run.
        StopCoroutine("DecisionProces");
        CancelInvoke("DecisionMadePlayTake");
        if (coroutinePlay != null)
        {
            StopCoroutine(coroutinePlay);
            coroutinePlay = null;
        }
        // True means the defence is already handled (a plan or a take is scheduled), so no other
        // branch may run.
        bool madeADecision = MakePreDicision();
        if (!madeADecision)
        {
            // Auto pass is checked before auto give. Both fire after a fixed one-second delay, not
            // after GetWaitTime.
            if (CheckAutomaticPass())
            {
                Invoke("DecisionMadePlayPass", 1);
            }
            else if (CheckAutoGive())
            {
                // Clearing the flag first matters because DecisionMadePlayGive calls MakeDecision
                // again, and CheckAutoGive would otherwise see the old click and give a second
                // time.
                playerClickedTake = false;
                Invoke("DecisionMadePlayGive", 1);
            }
            else
            {
                StartCoroutine("DecisionProces");
            }
        }
    }
    /// <summary>
    /// True only when automatic give is enabled, the talon holds cards and the player clicked take.
    /// State 1 of DecideAttackingCards always returns an empty list, so the list check then always
    /// passes. botIsAttacking is not consulted here.
    /// </summary>
    bool CheckAutoGive()
    {
        if (!Constants.playGiveAutomaticly)
        {
            return false;
        }
        Hand cardsAdding = talonController.ReturnAllCardsOnTalon();
        Hand currentBotHand = botHandHolder.GetCurrentHand();
        if (cardsAdding.GetCardCount() == 0)
        {
            return false;
        }
        
        Debug.Log("Bot napada---ima nesto na talon");
        if (playerClickedTake)
        {
            List<Transform> attackList = new List<Transform>();
            attackList = DecideAttackingCards(currentBotHand, 1);
            if (attackList.Count == 0)
            {
                Debug.Log("Bot napada---klik na give");
                return true;
            }
            else
            {
                return false;
            }

        }
        
        return false;
    }
    /// <summary>
    /// Passes automatically only while attacking, with the setting on, a non-empty talon and no
    /// take click, and only when state 2 finds no card to add. After a take click it never passes,
    /// which leaves that case to CheckAutoGive or DecisionProces.
    /// </summary>
    bool CheckAutomaticPass()
    {
        if (!Constants.playPassAutomaticly)
        {
            return false;
        }
        if (botIsAttacking)
        {
            Hand cardsAdding = talonController.ReturnAllCardsOnTalon();
            Hand currentBotHand = botHandHolder.GetCurrentHand();
            if (cardsAdding.GetCardCount() == 0)
            {
                return false;
            }
            if (playerClickedTake)
            {
                List<Transform> attackListTemp = new List<Transform>();
                attackListTemp = DecideAttackingCards(currentBotHand, 1);
                if (attackListTemp.Count == 0)
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                List<Transform> attackList = new List<Transform>();
                attackList = DecideAttackingCards(currentBotHand, 2);
                if (attackList.Count == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }
        
        return false;
    }
    /// <summary>
    /// Defence planner for two or more undefended talon cards. A single card, or attacking, returns
    /// false so the normal paths handle it. For each hand card it gathers the talon cards that card
    /// can beat; usefullCards holds the card names at the same indexes. It then takes at once or
    /// tries every assignment. Any return of true means a take or a plan was scheduled.
    /// </summary>
    bool MakePreDicision()
    {
       if (botIsAttacking)
        {
            return false;
        }
        Hand currentBotHand = botHandHolder.GetCurrentHand();
        List<string> usefullCards = new List<string>();
        List<List<Transform>> listOfPosibles = new List<List<Transform>>();
        List<Transform> cardsToDefend = talonController.NotDefendedCardsTransforms();
        if (!botIsAttacking)
        {
            bool allPosible = false;
            if (cardsToDefend.Count < 2)
            {
                Debug.Log("Bot se brani---nema sta da brani ili brani jednu kartu");
                return false;
            }
            // Hand cards are read as holder children in order, so index i in listOfPosibles and
            // usefullCards always refer to the same hand card.
            for (int i = 0; i < botHandHolder.transform.childCount; i++)
            {
               List<Transform> beatable = talonController.GetCardsYouCanDefend(botHandHolder.transform.GetChild(i));
                if (beatable.Count > 0)
                {
                    listOfPosibles.Add(beatable);
                    usefullCards.Add(botHandHolder.transform.GetChild(i).name);
                    Debug.Log("karta "  + i + " moze da brani " + beatable.Count);
                }
            }
            Debug.Log("broj karata koje mogu nesto da brane je: " + listOfPosibles.Count);
        }
        if(listOfPosibles.Count == 0)
        {
            Debug.Log("nema nijedna upotrebljiva karta");
            PlayTakeInTime();
            return true;
        }
        // Each hand card covers at most one talon card, so with fewer usable cards than open
        // attacks no assignment can succeed.
        if(listOfPosibles.Count < cardsToDefend.Count)
        {
            Debug.Log("manje je upotrebljivih karata nego onih koje treba da se odbrane");
            PlayTakeInTime();
            return true;
        }



        // listCounters[i] picks which beatable talon card hand card i is tried against; all start
        // at zero, the first combination.
        int[] listCounters = new int[listOfPosibles.Count];

        int bruteForce = 0;
        // Product of the list sizes. For example, three useful cards that beat 2, 1 and 2 talon
        // cards give 4 combinations. The int product can grow fast with many cards.
        int numberOfCombinations = 1;
        for (int k = 0; k < listOfPosibles.Count; k++)
        {
            numberOfCombinations = numberOfCombinations * listOfPosibles[k].Count;
        }
        for (int j = 0; j < numberOfCombinations; j++)
        {
            bruteForce++;
            if (CheckIfListIsSolution(listCounters, listOfPosibles, cardsToDefend))
            {
                Debug.Log("FoundSolution");

                PlaySolutionInTime(listCounters,usefullCards, listOfPosibles);

                return true;
            }
            // The array is advanced in place; the same array is also handed to PlaySolutionInTime
            // when a solution is found.
            listCounters = IncrementCounters(listCounters, listOfPosibles);

        }
        // Every combination left some talon card uncovered, so the bot takes.
        Debug.Log("ovo ne mozes da odbranis");
        PlayTakeInTime();

        return true;

        
    }

    /// <summary>
    /// Logs the card names joined with " _ " in white rich text.
    /// </summary>
    private void LogujListu(List<Transform> cardsToDefend)
    {
        string gomila = string.Empty;
        for (int k = 0; k < cardsToDefend.Count; k++)
        {
            gomila = gomila + cardsToDefend[k].name + " _ ";
        }
        Debug.Log("<color=white>" + gomila + "</color>");
    }
    /// <summary>
    /// Logs the integers joined with " _ " in yellow rich text.
    /// </summary>
    private void LogovanjeNiza(int[] niz)

    {
        string gomila = string.Empty;
        for (int k = 0; k < niz.Length; k++)
        {
            gomila = gomila + niz[k] + " _ ";
        }
        Debug.Log("<color=yellow>" + gomila + "</color>");
    }
    /// <summary>
    /// Logs each inner list on its own line, in cyan rich text.
    /// </summary>
    private void LogujListuListi(List<List<Transform>> list)
    {
        
        for(int i = 0; i < list.Count; i++)
        {
            string gomila = string.Empty;
            for (int k = 0; k < list[i].Count; k++)
            {
                gomila = gomila + list[i][k].name + " _ ";
            }
            Debug.Log("<color=cyan>" + gomila + "</color>");
        }
    }
    /// <summary>
    /// Stores the enumerator in coroutinePlay before starting it, so that MakeDecision can stop
    /// exactly this run.
    /// </summary>
    private void PlaySolutionInTime(int[] listCountersTemp, List<string> usefullCardsTemp, List<List<Transform>> listOfPosiblesTemp)
    {
        coroutinePlay = PlaySolutionInTimeC(listCountersTemp, usefullCardsTemp, listOfPosiblesTemp);
        StartCoroutine(coroutinePlay);
    }
    /// <summary>
    /// After the usual random delay, plays each useful card onto its chosen talon position in
    /// order. It then re-enables the player's card effects, reports the move and stamps the
    /// decision time.
    /// </summary>
    IEnumerator PlaySolutionInTimeC(int[] listCountersTemp, List<string> usefullCardsTemp, List<List<Transform>> listOfPosiblesTemp)
    {
        yield return new WaitForSeconds(GetWaitTime());

        for (int i = 0; i < listCountersTemp.Length; i++)
        {
            // Hand cards are looked up again by name. The target is passed as the name of the
            // parent of the chosen talon card. A true result adds a 2–4 s pause, except after the
            // last card.
            bool toWait = talonController.DropDefendingCardBotSolution(botHandHolder.transform.Find(usefullCardsTemp[i]), listOfPosiblesTemp[i][listCountersTemp[i]].parent.name);
            if (toWait && i < listCountersTemp.Length - 1)
            {
                yield return new WaitForSeconds(Random.Range(2f, 4f));
            }

        }
       
        playerHandHolder.EnableCardsEffect();
        MatchControllFakeGame.instance.BotPlayedHisMove();
        timeFromLastDecision = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// Invoked by method name so that MakeDecision's CancelInvoke("DecisionMadePlayTake") can
    /// cancel a pending take.
    /// </summary>
    private void PlayTakeInTime()
    {
        Invoke("DecisionMadePlayTake", GetWaitTime());
    }
    /// <summary>
    /// Odometer step: the last counter is raised first, and a counter that reaches its list's size
    /// wraps to 0 and carries left. With sizes [2,1,2] the sequence is 000, 001, 100, 101, then
    /// back to 000.
    /// </summary>
    int[] IncrementCounters(int[] listCounterstemp, List<List<Transform>> listOfPosiblesTemp)
    {
        LogovanjeNiza2(listCounterstemp);
        for (int i = listCounterstemp.Length - 1; i >= 0; i--)
        {
            listCounterstemp[i] += 1;
            if (listCounterstemp[i] == listOfPosiblesTemp[i].Count)
            {
                listCounterstemp[i] = 0;
            }
            else
            {
                break;
            }
        }
        Debug.Log("POSLE POVECANJA");
        LogovanjeNiza2(listCounterstemp);
        return listCounterstemp;
    }
    private void LogovanjeNiza2(int[] niz)
    {
        string gomila = string.Empty;
        for (int k = 0; k < niz.Length; k++)
        {
            gomila = gomila + niz[k] + " _ ";
        }
        Debug.Log("<color=green>" + gomila + "</color>");
    }
    /// <summary>
    /// Works on a copy so the caller's list stays intact. Each chosen talon card is removed once,
    /// so two hand cards aimed at the same target count as one cover. It succeeds only when every
    /// card to defend is covered.
    /// </summary>
    bool CheckIfListIsSolution(int[] listCountersTemp, List<List<Transform>> listOfPosiblesTemp, List<Transform>cardsToDefendTemp)
    {

        List<Transform> cardsToDefend = new List<Transform>();
        cardsToDefend.AddRange(cardsToDefendTemp);

        for (int i = 0; i < listOfPosiblesTemp.Count; i++)
        {
            if (cardsToDefend.Contains(listOfPosiblesTemp[i][listCountersTemp[i]]))
            {
                cardsToDefend.Remove(listOfPosiblesTemp[i][listCountersTemp[i]]);
            }
        }
        if (cardsToDefend.Count == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Fallback move after a random delay. Hand and talon are read only after the wait, so changes
    /// made during the pause count. Attacking: an empty talon means an opening attack; after a take
    /// click the bot adds cards or gives; otherwise it adds matching cards or passes. Defending:
    /// the first hand card that fits anywhere is played, else the bot takes.
    /// </summary>
    IEnumerator DecisionProces()
    {

        yield return new WaitForSeconds(GetWaitTime());
        Hand botHand = botHandHolder.GetCurrentHand();
        Hand notDefendedOnTalon = talonController.NotDefendedCards();
        Hand allCardsOnTalon = talonController.ReturnAllCardsOnTalon();

        if (botIsAttacking)
        {
            if (allCardsOnTalon.GetCardCount() == 0)
            {
                Debug.Log("Bot napada---prazan talon");
                // An empty bot hand with an empty talon just logs, and no move is reported.
                if (botHandHolder.transform.childCount != 0)
                {
                    List<Transform> attackList = new List<Transform>();
                    attackList = DecideAttackingCards(botHand, 0);
                    if (attackList.Count > 1)
                    {
                        // Every card except the last is highlighted one at a time with 1–2.5 s
                        // pauses, then the whole list is dropped together.
                        for (int i = 0; i < attackList.Count - 1; i++)
                        {
                            attackList[i].GetComponent<CardInstanceHolder>().SelectCard();
                            yield return new WaitForSeconds(Random.Range(1f, 2.5f));
                        }
                    }
                    else if (attackList.Count == 1)
                    {
                        // Integer Random.Range excludes its upper bound, so values 0–69 out of
                        // 0–99 give a 70% chance to highlight a lone card first.
                        if (Random.Range(0, 100) < 70)
                        {
                            attackList[0].GetComponent<CardInstanceHolder>().SelectCard();
                            yield return new WaitForSeconds(Random.Range(.5f, 2.5f));
                        }
                    }
                    talonController.DropAttackingCardsBot(attackList);
                    MatchControllFakeGame.instance.BotPlayedHisMove();
                }
                else{
                    Debug.Log("Bot napada---prazan talon kraj igre");
                }
            }
            else
            {
                Debug.Log("Bot napada---ima nesto na talon");
                if (playerClickedTake)
                {
                    List<Transform> attackList = new List<Transform>();
                    attackList = DecideAttackingCards(botHand, 1);
                    if (attackList.Count == 0)
                    {
                        Debug.Log("Bot napada---klik na give");
                        playerClickedTake = false;
                        DecisionMadePlayGive();
                    }
                    else
                    {
                        talonController.DropAttackingCardsBot(attackList);
                        MatchControllFakeGame.instance.BotPlayedHisMove();
                        // Decides again at once, because the player's take click still stands and
                        // more cards or a give may follow.
                        MakeDecision();
                    }
                }
                else
                {
                    List<Transform> attackList = new List<Transform>();
                    attackList = DecideAttackingCards(botHand, 2);
                    if (attackList.Count == 0)
                    {
                        Debug.Log("Bot napada---klik na pass");
                        DecisionMadePlayPass();
                    }
                    else
                    {
                        talonController.DropAttackingCardsBot(attackList);
                        MatchControllFakeGame.instance.BotPlayedHisMove();
                    }

                }
            }

        }
        else
        {
            // Becomes true once a card has been played; if it is still false after the loop, the
            // bot takes.
            bool cantBeDefended = false;
            if (notDefendedOnTalon.GetCardCount() == 0)
            {
                Debug.Log("Bot se brani---nema sta da brani");
            }
            else
            {
                for (int i = 0; i < botHandHolder.transform.childCount; i++)
                {
                    // Hand children are tried in order, and the first playable card goes to the
                    // first position returned.
                    List<Transform> positions = talonController.CheckIfDropIsAvailableAnywhere(botHandHolder.transform.GetChild(i));
                    if (positions.Count > 0) //moze da baci tu kartu
                    {
                        cantBeDefended = true;
                        Debug.Log("Bot se brani---baca kartu");
                        talonController.DropDefendingCardBot(botHandHolder.transform.GetChild(i), positions[0].name);
                        MatchControllFakeGame.instance.BotPlayedHisMove();
                        break;
                    }
                }
                if (!cantBeDefended) //ne moze da se brani, uzima
                {
                    Debug.Log("Bot se brani---klik na take");

                    DecisionMadePlayTake();

                }
            }
        }
        // Stamped on every path, so the next GetWaitTime measures from here.
        timeFromLastDecision = Time.realtimeSinceStartup;
    }


    /// <summary>
    /// state 0 is the opening attack on an empty talon, state 1 (after a take click) always returns
    /// no cards, and state 2 returns cards matching the talon. Any other state returns an empty
    /// list.
    /// </summary>
    List<Transform> DecideAttackingCards(Hand currentBotHand, int state)
    {
        List<Transform> attackList = new List<Transform>();
        if (state == 0) //napada, prvi udarac, znaci talon je prazan
        {
            if (difficulty == 1) //easy je 
            {
                attackList.Add(botHandHolder.transform.GetChild(0));
            }
            else if (difficulty == 2) //normalan
            {
                //pronadji left most istih
                attackList = NormalAttackWhenEmptyTalon(currentBotHand);
              
            }
            return attackList;
        }
        else if (state == 1) //napada, na stolu ima karti, plejer je kliknuo na TAKE
        {
            return attackList;
        }
        else if (state == 2) //napada, na stolu ima krati, plejer je odbranio sve moguce ili je stavio dosta karata
        {

            attackList = AnotherAttackWhenPlayerDefended(currentBotHand);

            return attackList;
        }
        return attackList;
    }

    /// <summary>
    /// Adds each non-trump hand card whose value equals any card on the talon, once per hand card.
    /// Trumps are never added, even when they match. It relies on Hand index i matching holder
    /// child i. For example, a talon of 7 and 9 with a hand of 7♠, 9♥, trump 9 and K gives 7♠ and
    /// 9♥.
    /// </summary>
    List<Transform> AnotherAttackWhenPlayerDefended(Hand currentBotHand)
    {
        List<Transform> adding = new List<Transform>();
        Hand handOnTalon = talonController.ReturnAllCardsOnTalon();

        for (int i = 0; i < currentBotHand.GetCardCount(); i++)
        {
            for (int j = 0; j < handOnTalon.GetCardCount(); j++)
            {
                if (currentBotHand.GetCard(i).value == handOnTalon.GetCard(j).value && currentBotHand.GetCard(i).suit != CardControllerScript.adutSuit)
                {
                    adding.Add(botHandHolder.transform.GetChild(i));
                    break;
                }
            }
        }
        // The list is cut to the player's hand size, keeping the earliest cards; a player holding
        // one card would face only 7♠ in the example.
        if (adding.Count > playerHandHolder.transform.childCount)
        {
            Debug.Log("skracuje listu za napad jer igrac nema toliko karata");
            adding = adding.GetRange(0, playerHandHolder.transform.childCount);

        }
        return adding;
    }

    /// <summary>
    /// Leads with every non-trump card of the lowest non-trump value, in hand order. For example,
    /// 8♣, 6♦, 6♠ and a trump 6 give 6♦ and 6♠. Callers check first that the hand is not empty, so
    /// child 0 exists.
    /// </summary>
    List<Transform> NormalAttackWhenEmptyTalon(Hand currentBotHand)
    {
        List<Transform> attackList = new List<Transform>();
        int leftMostCardIndex = 0;
        // Only non-trumps set the minimum, so a trump that comes first does not lead.
        int leftMostCardValue = int.MaxValue;
        for (int i = 0; i < currentBotHand.GetCardCount(); i++)
        {
            if (currentBotHand.GetCard(i).value < leftMostCardValue && currentBotHand.GetCard(i).suit != CardControllerScript.adutSuit)
            {
                leftMostCardValue = currentBotHand.GetCard(i).value;
                leftMostCardIndex = i;
            }
        }
        int numberOfLeftMost = 0;
        for (int i = 0; i < currentBotHand.GetCardCount(); i++)
        {
            if (currentBotHand.GetCard(i).value == leftMostCardValue && currentBotHand.GetCard(i).suit != CardControllerScript.adutSuit)
            {
                attackList.Add(botHandHolder.transform.GetChild(i));
                numberOfLeftMost++;
            }
        }
        // A hand of trumps only leads with card 0 on its own.
        if (numberOfLeftMost == 0)
        {
            attackList.Add(botHandHolder.transform.GetChild(0));
        }
        // Cut to the player's hand size: a player with one card would face only 6♦. The count
        // tested is numberOfLeftMost, so the trump-only fallback is never cut.
        if (numberOfLeftMost > playerHandHolder.transform.childCount)
        {
            Debug.Log("skracuje listu za napad jer igrac nema toliko karata");
            attackList = attackList.GetRange(0, playerHandHolder.transform.childCount);
        }

        return attackList;
    }

    /// <summary>
    /// Shorter pauses follow a recent move. If the last move was stamped at 10.0 s and this runs at
    /// 11.5 s, the 1.5 s gap is under 2 and the wait is 1–4 s; otherwise it is 2–5 s.
    /// </summary>
    float GetWaitTime()
    {
        if (Time.realtimeSinceStartup - timeFromLastDecision < 2)
        {
            return Random.Range(1f, 4f);
        }
        else
        {
            return Random.Range(2f, 5f);
        }
    }
    private void DecisionMadePlayCard(int cardIndex)
    { }
    /// <summary>
    /// Clears the talon, reports the move and starts the player's turn timer. It is called directly
    /// or invoked by name from MakeDecision.
    /// </summary>
    private void DecisionMadePlayPass()
    {
        talonController.DismissCardsOnTalonBot();
        MatchControllFakeGame.instance.BotPlayedHisMove();
        GameplayTimeController.instance.PlayerStartedTurn();
    }

    /// <summary>
    /// Raises the static enemyClickedOnTake flag before reporting the move, then starts the
    /// player's turn timer and stamps the time.
    /// </summary>
    private void DecisionMadePlayTake()
    {
        MatchControllFakeGame.enemyClickedOnTake = true;
        MatchControllFakeGame.instance.BotPlayedHisMove();
        GameplayTimeController.instance.PlayerStartedTurn();
        timeFromLastDecision = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Moves the talon cards to the defender and reports the move. It then calls MakeDecision for
    /// the bot's follow-up before the enemy turn timer starts.
    /// </summary>
    private void DecisionMadePlayGive()
    {

        talonController.TransferCardsToDefender();
        MatchControllFakeGame.instance.BotPlayedHisMove();
        MakeDecision();
        GameplayTimeController.instance.EnemyStartedTurn();
    }
}
