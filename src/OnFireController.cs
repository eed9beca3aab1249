using UnityEngine;

/// <summary>
/// The win-streak ("on fire") marks of both players in a match. A player is on fire from
/// winsForFire wins in a row; a loss or a draw ends the streak. A negative streak counts as none.
/// </summary>
public class OnFireController : MonoBehaviour
{
    public static OnFireController instance;

    public GameObject playerOnFire;
    public GameObject enemyOnFire;

    public int winsForFire = 3;

    private int playerWinStreak;
    private int enemyWinStreak;

    void Awake()
    {
        instance = this;
    }

    public void SetPlayerWinStreak(int streak)
    {
        playerWinStreak = Mathf.Max(streak, 0);
        RefreshMarks();
    }

    public void SetEnemyWinStreak(int streak)
    {
        enemyWinStreak = Mathf.Max(streak, 0);
        RefreshMarks();
    }

    public void PlayerWon()
    {
        playerWinStreak += 1;
        enemyWinStreak = 0;
        RefreshMarks();
    }

    public void EnemyWon()
    {
        enemyWinStreak += 1;
        playerWinStreak = 0;
        RefreshMarks();
    }

    public void WeDraw()
    {
        playerWinStreak = 0;
        enemyWinStreak = 0;
        RefreshMarks();
    }

    void RefreshMarks()
    {
        playerOnFire.SetActive(playerWinStreak >= winsForFire);
        enemyOnFire.SetActive(enemyWinStreak >= winsForFire);
    }
}
