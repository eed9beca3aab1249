/*
 * Tests the start-up path and the lobby through scripted PlayerRun sessions: a first launch with
 * guest login, a second launch that logs in from saved data, a forced update when the server's
 * title data carries a higher version, room and dialog navigation in the lobby, and the
 * connection-lost dialog. Each script is a newline-separated list of commands, and the checks read
 * the "show" dumps split by Shows along with the log output.
 */
using System.IO;
using Xunit;
using static Scripts;

public class BootLobbyTests
{
    [Fact]
    public void FirstLaunchLogsInAsGuestAndShowsTheLobby()
    {
        // "wait 10" before the first dump gives the boot time to reach the login dialog.
        string output = new PlayerRun().Run("wait 10\nshow\ntap GuestButton\nwait 10\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("No versionKey", output);
        Assert.Contains("LogInLoaderDialog/Holder/Content/GuestButton/Label: Play as guest", shows[0]);
        Assert.Contains("New User Created napravi mu avatar", output);
        // A new guest starts with 1000 coins and 5 diamonds, the amounts the top bar shows after
        // login.
        Assert.Contains("curr: CO value: 1000", output);
        Assert.Contains("curr: DI value: 5", output);
        Assert.Contains("Nikad nije pustio animaciju", output);
        Assert.Contains("prikazi tutorial", output);
        Assert.Contains("TopBar/CoinsAmount: 1000", shows[1]);
        Assert.Contains("TopBar/DiamondsAmount: 5", shows[1]);
        Assert.Contains("MainScreen/Rooms/Room1/Prize: 475", shows[1]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void SecondLaunchLogsInByItself()
    {
        // GuestLoggedInOnce gives a run that has already logged in once, so this run is the second
        // launch.
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        string output = run.Run("wait 10\nshow\ntap GuestButton\nwait 3\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("ima zapamcen custom", output);
        Assert.Contains("Old User Loged In", output);
        Assert.Contains("LogInAsGuestDialog/Holder/Content/GuestButton/Label: Play as guest", shows[0]);
        Assert.Contains("prikazuje main ekran", output);
        Assert.Contains("TopBar/CoinsAmount: 1000", shows[1]);
        // The guest dialog is on screen in the first dump but gone after the tap.
        Assert.DoesNotContain("LogInAsGuestDialog", shows[1]);
        // sessionPrefsKey is expected at 2 after this second launch, and a single account means no
        // new guest was made.
        Assert.Equal(2, (int)run.Prefs()["int"]["sessionPrefsKey"]);
        Assert.Single(run.Accounts());
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void NewerVersionOnTheServerForcesAnUpdate()
    {
        var run = new PlayerRun();
        // Title data with AndroidVersion "2" is expected to count as newer, so the update screen
        // appears and the main scene never wakes.
        File.WriteAllText(Path.Combine(run.server, "playfab.json"), "{\"titleData\":{\"AndroidVersion\":\"2\"}}");
        string output = run.Run("wait 10\ntap UpdateButton\nwait 5\nshow\nquit\n");
        Assert.Contains("verzija je stara", output);
        Assert.Contains("Android: MiscellaneousFunction(UpdateGame)", output);
        Assert.Contains("ForcedUpdateScreen/Message: A new version is out. Please update the game.", Shows(output)[0]);
        Assert.DoesNotContain("MainSceneFlowControll awake", output);
    }

    [Fact]
    public void LobbyOpensRoomsQuitAndLockedRoomDialogs()
    {
        PlayerRun run = PlayerRun.GuestLoggedInOnce();
        // shows[1] is taken after the second Escape, when the quit dialog is expected on screen;
        // shows[2] is taken after tapping room 0, which is locked.
        string output = run.Run(GuestLogin + "drag Room6 Room4\nwait 3\ntap RoomButton1\nwait 1\nshow\ntap CloseButton\nwait 1\nkey Escape\nwait 1\ntap NoButton\nwait 1\nkey Escape\nwait 1\nshow\n" +
            "key Escape\nwait 1\ntap RoomButton0\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        // The carousel starts on room 6, the best the coins allow; dragged two rooms back, it snaps to room 4.
        Assert.Contains("closestHouseIndex: 4", output);
        Assert.Contains("PreGameplayDialog/Holder/Content/RoomName1: Lucky Club", shows[0]);
        Assert.Contains("PreGameplayDialog/Holder/Content/Entry: 250", shows[0]);
        Assert.Contains("PreGameplayDialog/Holder/Content/Prize: 475", shows[0]);
        Assert.Contains("prikazi quit dialog", output);
        Assert.Contains("QuitDialog/Holder/Content/Title: Do you want to quit?", shows[1]);
        Assert.Contains("zakljucana soba", output);
        Assert.Contains("LockedRoomDialog/Holder/Content/Message: This room opens at a higher level.", shows[2]);
        Assert.DoesNotContain("PreGameplayDialog", shows[2]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void LostConnectionShowsDialogUntilTryAgain()
    {
        // The network comes back before TryAgain is tapped, so the retry can succeed and the
        // dialog can close.
        string output = new PlayerRun().Run(GuestLogin + "net off\nwait 10\nshow\nnet on\ntap TryAgainButton\nwait 6\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("ConnectionLostDialog/Holder/Content/Title: No connection", shows[0]);
        Assert.Contains("sakrij connection lost dialog", output);
        Assert.DoesNotContain("ConnectionLostDialog", shows[1]);
        Assert.Contains("TopBar/CoinsAmount: 1000", shows[1]);
        Assert.DoesNotContain("Exception:", output);
    }
}
