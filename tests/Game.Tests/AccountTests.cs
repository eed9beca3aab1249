/*
 * Drives the game end to end through account flows and checks the results, plus two direct checks
 * of settings objects. The flows are e-mail sign-up, log-in and recovery, Facebook and VK log-ins,
 * a guest choosing which progress to keep, log-out, and form errors. Each end-to-end test makes a
 * PlayerRun, seeds its server folder (WithServer) or device folder with files, and runs a script
 * of wait, tap, type and show commands. It then checks the printed output, the snapshots Shows
 * takes from it in the order of the show commands, the device's prefs.json and the server's
 * accounts. Calling Run again on the same PlayerRun launches again on the same device folder. A
 * PlayerRun built on another run's server acts as a second device on the same accounts. The last
 * two tests call game code directly and run no script.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Scripts;

public class AccountTests
{
    /// <summary>
    /// An e-mail account with a password, 4321 coins (CO), level 3 and 5 wins; these are the
    /// numbers later tests look for in the top bar, the progress dialog and the stored account.
    /// </summary>
    const string MailAccount = "{\"playFabId\":\"MAIL1\",\"email\":\"ivan@mail.com\",\"password\":\"secret1\",\"displayName\":\"Ivan\",\"avatarUrl\":\"localAvatar1\",\"countryCode\":\"RU\"," +
        "\"currencies\":{\"CO\":4321,\"DI\":7},\"userData\":{\"playerLevel\":\"3\",\"playerTotalWins\":\"5\"}}";
    /// <summary>
    /// A guest account tied to the Android device id guestdevice01, with 777 coins, level 2, 3 wins
    /// and 1 draw; it is only reached by a device whose id matches.
    /// </summary>
    const string GuestAccount = "{\"playFabId\":\"GUEST1\",\"androidDeviceId\":\"guestdevice01\",\"displayName\":\"User1234567\",\"avatarUrl\":\"localAvatar2\",\"countryCode\":\"RU\"," +
        "\"currencies\":{\"CO\":777,\"DI\":5},\"userData\":{\"playerLevel\":\"2\",\"playerXP\":\"40\",\"playerTotalWins\":\"3\",\"playerTotalDraws\":\"1\"}}";
    /// <summary>
    /// Fills the log-in form with MailAccount's e-mail and password and submits it; the caller adds
    /// the wait that lets the server answer.
    /// </summary>
    const string LogIn = "type MailField ivan@mail.com\ntype PasswordField secret1\ntap LogInButton\n";

    /// <summary>Launches, then goes from the first log-in dialog (e-mail icon) through the options dialog to the button given.</summary>
    static string Options(string button, string first = "") { return "wait 10\n" + first + "tap AccountButton\nwait 1\ntap " + button + "\nwait 1\n"; }

    /// <summary>
    /// Writes playfab.json before the first launch, joining the accounts with commas into one JSON
    /// array, so two accounts give {"accounts":[A,B]}; with no arguments the list is empty.
    /// </summary>
    static PlayerRun WithServer(params string[] accounts)
    {
        var run = new PlayerRun();
        File.WriteAllText(Path.Combine(run.server, "playfab.json"), "{\"accounts\":[" + string.Join(",", accounts) + "]}");
        return run;
    }

    /// <summary>
    /// Casting a missing key to string gives null, so accounts without the key are passed over;
    /// First throws when nothing matches, which fails the calling test.
    /// </summary>
    static JsonNode Account(PlayerRun run, string key, string value) { return run.Accounts().First(a => (string)a[key] == value); }

    /// <summary>The device keeps no password, only a random id linked to the account for the next launch.</summary>
    static void AssertLogInKeptWithoutPassword(PlayerRun run, string email)
    {
        // The whole prefs file is searched as text, so the password must not appear under any key.
        Assert.DoesNotContain("secret1", File.ReadAllText(Path.Combine(run.data, "prefs.json")));
        string loginID = (string)run.Prefs()["string"]["userLoginID"];
        // 32 lowercase hex digits; any other shape fails here before the server is compared.
        Assert.Matches("^[0-9a-f]{32}$", loginID);
        // The same id must sit on the server account as its customId, which is how the device and
        // the account stay linked.
        Assert.Equal(loginID, (string)Account(run, "email", email)["customId"]);
    }

    [Fact]
    public void EmailSignUpMakesAnAccountAndLogsIn()
    {
        var run = new PlayerRun();
        // Opens the sign-up form, fills name, e-mail and password, and submits. The 5-frame wait
        // lets the server answer before the profile page is opened and shown.
        string output = run.Run(Options("EmailSignUpButton") + "type NameField Ivan\ntype MailField ivan@mail.com\ntype PasswordField secret1\ntap SignUpButton\nwait 5\n" +
            "tap ProfileButton\nwait 1\nshow\nquit\n");
        Assert.Contains("New Account Registered", output);
        Assert.Contains("ProfilePageDialog/Holder/Content/PlayerName: Ivan", Shows(output)[0]);
        JsonNode prefs = run.Prefs()["string"];
        Assert.Equal("LoggedInViaMail", (string)prefs["LoggedInViaMail"]);
        Assert.Equal("ivan@mail.com", (string)prefs["userEmail"]);
        AssertLogInKeptWithoutPassword(run, "ivan@mail.com");
        Assert.Equal("Ivan", (string)prefs["userNickname"]);
        // customPlayerID is what a guest device keeps (LogOutInSettingsGoesBackToAGuest expects it
        // after log-out), so a mail sign-up must not set it.
        Assert.Null(prefs["customPlayerID"]);
        Assert.Equal("Ivan", (string)Account(run, "email", "ivan@mail.com")["displayName"]);
        // The device's 1000 coins plus the new account's 500, counted once.
        Assert.Contains("TopBar/CoinsAmount: 1500", Shows(output)[0]);
        Assert.Equal(1500, (int)Account(run, "email", "ivan@mail.com")["currencies"]["CO"]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void EmailLogInOnANewDeviceReachesTheAccountAndIsRemembered()
    {
        var run = WithServer(MailAccount);
        // The server already holds the account; this device has no prefs, so the log-in has to
        // come from the typed credentials alone.
        string output = run.Run(Options("EmailSignInButton") + LogIn + "wait 5\nshow\nquit\n");
        Assert.Contains("Log In Successful", output);
        Assert.Contains("TopBar/CoinsAmount: 4321", Shows(output)[0]);
        AssertLogInKeptWithoutPassword(run, "ivan@mail.com");
        // A second launch on the same device: the first show, taken 10 frames in, catches the
        // loader dialog, and the second, after ContinueButton, the account's coins.
        string next = run.Run("wait 10\nshow\ntap ContinueButton\nwait 3\nshow\nquit\n");
        string[] shows = Shows(next);
        Assert.Contains("Log In Successful", next);
        Assert.Contains("FakeLoaderDialog/Holder/Content/Message: Loading your progress...", shows[0]);
        Assert.Contains("TopBar/CoinsAmount: 4321", shows[1]);
        // Log-in and relaunch must reuse the seeded account, not add a new one.
        Assert.Single(run.Accounts());
        Assert.DoesNotContain("Exception:", output + next);

        // A second device keeps the id the account already has, and its next launch logs in too.
        var second = new PlayerRun(run.server);
        second.Run(Options("EmailSignInButton") + LogIn + "wait 5\nquit\n");
        AssertLogInKeptWithoutPassword(second, "ivan@mail.com");
        Assert.Equal((string)run.Prefs()["string"]["userLoginID"], (string)second.Prefs()["string"]["userLoginID"]);
        // The second device's own relaunch reaches the account through the linked id alone, since
        // no password was typed this time.
        Assert.Contains("TopBar/CoinsAmount: 4321", Shows(second.Run("wait 10\ntap ContinueButton\nwait 3\nshow\nquit\n"))[0]);
    }

    [Fact]
    public void PasswordRecoverySendsTheMail()
    {
        var run = WithServer(MailAccount);
        string output = run.Run(Options("EmailSignInButton") + "type MailField ivan@mail.com\ntap ForgotPasswordButton\nwait 1\ntap RecoverButton\nwait 2\nshow\nquit\n");
        Assert.Contains("PlayFab: recovery e-mail sent to ivan@mail.com", output);
        Assert.Contains("RecoverProcessFinished:", output);
        // After a successful recovery the recovery form is closed, so it is missing from the
        // snapshot.
        Assert.DoesNotContain("SocialRecoverFormDialog", Shows(output)[0]);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void FacebookAndVkLogInsMakeNewAccounts()
    {
        var facebook = new PlayerRun();
        // The device's Facebook account file is seeded before the first launch; its id is what the
        // server account's facebookId is later looked up by.
        File.WriteAllText(Path.Combine(facebook.data, "facebook-account.json"), "{\"id\":\"100200300400500\",\"first_name\":\"Olga\",\"last_name\":\"Petrova\"}");
        // The extra "show" snapshots the first log-in dialog before AccountButton is tapped; with
        // no VK app installed, its button offers e-mail (Icon2).
        string fb = facebook.Run(Options("FacebookButton", "show\n") + "wait 4\ntap ProfileButton\nwait 1\nshow\nquit\n");
        // Shares the Facebook run's server folder, so both new accounts end up in the same
        // playfab.json.
        var vk = new PlayerRun(facebook.server);
        File.WriteAllText(Path.Combine(vk.data, "vk-account.json"), "{\"id\":777000111,\"first_name\":\"Pavel\",\"last_name\":\"Sidorov\"}");
        // With the VK app listed as installed, the log-in dialog's button offers VK (Icon0), and
        // one tap on AccountButton logs in with VK, with no options dialog.
        File.WriteAllText(Path.Combine(vk.data, "installed-apps.txt"), "com.vkontakte.android\n");
        string vkOutput = vk.Run("wait 10\nshow\ntap AccountButton\nwait 5\ntap ProfileButton\nwait 1\nshow\nquit\n");

        Assert.Contains("LogInLoaderDialog/Holder/Content/AccountButton/Icon2/Label: Log in with e-mail", Shows(fb)[0]);
        Assert.Contains("New User Created with fb account", fb);
        Assert.Contains("ProfilePageDialog/Holder/Content/PlayerName: Olga", Shows(fb)[1]);
        Assert.Contains("LogInLoaderDialog/Holder/Content/AccountButton/Icon0/Label: Log in with VK", Shows(vkOutput)[0]);
        Assert.Contains("ProfilePageDialog/Holder/Content/PlayerName: Pavel", Shows(vkOutput)[1]);
        foreach (string output in new[] { fb, vkOutput })
        {
            // Each new social account is credited 500 coins on top of the device's 1000, giving
            // 1500; the grant is also reported to the Android side.
            Assert.Contains("Android: LogEarnCurrency(coins, 500)", output);
            Assert.Contains("OnAddedInGameCurrency: CO balance: 1500", output);
            Assert.Contains("TopBar/CoinsAmount: 1500", Shows(output).Last());
            Assert.DoesNotContain("Exception:", output);
        }
        Assert.Equal("Olga", (string)Account(facebook, "facebookId", "100200300400500")["displayName"]);
        // VK accounts are found by customId "vkId" plus the VK id (777000111), Facebook ones by
        // facebookId.
        Assert.Equal("Pavel", (string)Account(vk, "customId", "vkId777000111")["displayName"]);
        Assert.Equal(1500, (int)Account(facebook, "facebookId", "100200300400500")["currencies"]["CO"]);
        Assert.Equal(1500, (int)Account(vk, "customId", "vkId777000111")["currencies"]["CO"]);
    }

    [Fact]
    public void GuestLoggingIntoAnAccountChoosesWhichProgressToKeep()
    {
        // The whole flow runs twice on a fresh server and device, first keeping the device's
        // progress, then the account's.
        foreach (bool keepDevice in new[] { true, false })
        {
            var run = WithServer(MailAccount, GuestAccount);
            // The device id is set to GuestAccount's androidDeviceId, so the guest log-in below
            // reaches that account.
            File.WriteAllText(Path.Combine(run.data, "device-id"), "guestdevice01");
            // The first launch logs in as the guest; the second launch then logs into the mail
            // account while the guest progress is on the device, which brings up the choice
            // dialog.
            run.Run("wait 10\ntap GuestButton\nwait 5\nquit\n");
            // The first show catches the choice dialog, and the second is taken after the chosen
            // side has been applied.
            string output = run.Run(Options("EmailSignInButton") + LogIn + "wait 3\nshow\ntap " + (keepDevice ? "LocalProgress" : "AccountProgress") + "\nwait 3\nshow\nquit\n");
            string[] shows = Shows(output);
            Assert.Contains("ChooseProgressDialog/Holder/Content/LocalProgress/CoinsState: 777", shows[0]);
            Assert.Contains("ChooseProgressDialog/Holder/Content/LocalProgress/LevelState: 2", shows[0]);
            Assert.Contains("ChooseProgressDialog/Holder/Content/AccountProgress/CoinsState: 4321", shows[0]);
            Assert.Contains("ChooseProgressDialog/Holder/Content/AccountProgress/LevelState: 3", shows[0]);
            Assert.Contains("TopBar/CoinsAmount: " + (keepDevice ? 777 : 4321), shows[1]);
            JsonNode account = Account(run, "email", "ivan@mail.com");
            Assert.Equal(keepDevice ? 777 : 4321, (int)account["currencies"]["CO"]);
            // Keeping the device writes the guest's 3 wins over the account's 5. Draws become "1"
            // from the guest, or "0" when the account's own progress is kept, since MailAccount
            // stores none.
            Assert.Equal(keepDevice ? "3" : "5", (string)account["userData"]["playerTotalWins"]);
            Assert.Equal(keepDevice ? "1" : "0", (string)account["userData"]["playerTotalDraws"]);
            Assert.DoesNotContain("Exception:", output);
        }
    }

    [Fact]
    public void LogOutInSettingsGoesBackToAGuest()
    {
        var run = WithServer(MailAccount);
        // Prefs as an earlier launch left them: a mail log-in flag, the e-mail and the password in
        // plain text.
        File.WriteAllText(Path.Combine(run.data, "prefs.json"),
            "{\"string\":{\"LoggedInViaMail\":\"LoggedInViaMail\",\"userEmail\":\"ivan@mail.com\",\"userPassword\":\"secret1\"}}");
        // ContinueButton logs in with the stored credentials; the settings dialog is shown before
        // and after DisconnectButton.
        string output = run.Run("wait 10\ntap ContinueButton\nwait 3\ntap SettingsButton\nwait 1\nshow\ntap DisconnectButton\nwait 5\nshow\nquit\n");
        string[] shows = Shows(output);
        Assert.Contains("SettingsDialog/Holder/Content/SettingsSection/DisconnectButton/Label: Disconnect", shows[0]);
        Assert.Contains("TopBar/CoinsAmount: 4321", shows[0]);
        Assert.Contains("SettingsDialog/Holder/Content/SettingsSection/ConnectButton/Label: Connect", shows[1]);
        // Back to the 1000 coins a device starts with, not the account's 4321.
        Assert.Contains("TopBar/CoinsAmount: 1000", shows[1]);
        Assert.NotNull(run.Prefs()["string"]["customPlayerID"]);
        Assert.Null(run.Prefs()["string"]["LoggedInViaMail"]);
        // The password an earlier launch kept is dropped at its log-in, and the log-out drops the linked id.
        Assert.Null(run.Prefs()["string"]["userPassword"]);
        Assert.Null(run.Prefs()["string"]["userLoginID"]);
        // The guest that the log-out returns to is a new server account beside the seeded mail
        // one.
        Assert.Equal(2, run.Accounts().Count);
        Assert.DoesNotContain("Exception:", output);
    }

    [Fact]
    public void FormsShowTheirErrorsAndStayUsable()
    {
        var run = WithServer(MailAccount);
        // Sign-up is tried with a malformed e-mail, then a 3-character password, then
        // MailAccount's e-mail. Log-in is then tried with a malformed e-mail, a wrong password and
        // an unknown e-mail. Recovery is opened twice and sent for the unknown e-mail. Each
        // attempt ends with a show, which gives snapshots 0 to 6.
        string output = run.Run(Options("EmailSignUpButton") +
            "type NameField Olga\ntype MailField olga@mail\ntype PasswordField secret1\ntap SignUpButton\nwait 1\nshow\n" +
            "type MailField olga@mail.com\ntype PasswordField abc\ntap SignUpButton\nwait 1\nshow\n" +
            "type MailField ivan@mail.com\ntype PasswordField secret2\ntap SignUpButton\nwait 1\nshow\n" +
            "tap BackButton\nwait 1\ntap EmailSignInButton\nwait 1\ntype MailField ivan@\ntap LogInButton\nwait 1\nshow\n" +
            "type MailField ivan@mail.com\ntype PasswordField wrong12\ntap LogInButton\nwait 1\nshow\n" +
            "type MailField nobody@mail.com\ntap LogInButton\nwait 1\nshow\n" +
            "tap ForgotPasswordButton\nwait 1\ntap BackButton\nwait 1\ntap ForgotPasswordButton\nwait 1\ntap RecoverButton\nwait 1\nshow\nquit\n");
        string[] shows = Shows(output);
        const string signUp = "SocialSignUpFormDialog/Holder/Content/Errors/", logIn = "SocialLogInFormDialog/Holder/Content/Errors/";
        Assert.Contains(signUp + "Error0: This e-mail is invalid or already in use.", shows[0]);
        Assert.Contains(signUp + "Error3: Passwords must match and have at least 6 characters.", shows[1]);
        Assert.Contains(signUp + "Error0: This e-mail is invalid or already in use.", shows[2]);
        Assert.Contains("EmailSignUpError: 1005\n", output);
        Assert.Contains("EmailSignUpError: 1008\n", output);
        Assert.Contains("EmailSignUpError: 1006\n", output);
        Assert.Contains(logIn + "Error0: This e-mail is invalid or already in use.", shows[3]);
        Assert.Contains(logIn + "Error3: Wrong e-mail or password.", shows[4]);
        Assert.Contains(logIn + "Error2: No account with this e-mail.", shows[5]);
        Assert.Contains("EmailRecoverError: 1001", output);
        Assert.Contains("SocialRecoverFormDialog/Holder/Content/Error/ErrorText: Error 0  lokalizuj ovo", shows[6]);
        // The same submit buttons are tapped several times in a row, and none of those calls may
        // be refused as a repeat.
        Assert.DoesNotContain("Repeated calls rejected", output);
        // None of the failed sign-ups may leave an account behind.
        Assert.Single(run.Accounts());
        Assert.DoesNotContain("Exception:", output);
    }

    /// <summary>The cloud's time in game, written with a dot, is read back on a device whose culture uses a decimal comma.</summary>
    [Fact]
    public void CloudTimeInGameIsReadUnderADecimalCommaCulture()
    {
        // Kept so the finally block can restore the culture for other tests, whether or not the
        // asserts pass.
        CultureInfo culture = CultureInfo.CurrentCulture;
        var objects = new[] { new GameObject("CustomTimeController"), new GameObject("PlayFabCustomController") };
        foreach (GameObject o in objects) o.SetActive(false);
        // The static instance is set by hand and cleared in finally, so no later test finds this
        // object.
        CustomTimeController.instance = objects[0].AddComponent<CustomTimeController>();
        PlayFabCustomController playFab = objects[1].AddComponent<PlayFabCustomController>();
        UserSettingsSO cloud = ScriptableObject.CreateInstance<UserSettingsSO>();
        try
        {
            // ru-RU writes decimals with a comma, so "7265.5" reads as 7265.5 only if the game
            // parses it independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            // Both handlers are private, hence the reflection helper; the second one writes into
            // the given settings asset instead of the running timer.
            Invoke(playFab, "ReturnedData", "playerTotalTimeInGame", "7265.5");
            Invoke(playFab, "ReturnedDataForComparing", "playerTotalTimeInGame", "7265.5", cloud);
            Assert.Equal(7265.5f, CustomTimeController.instance.GetTimeInGame());
            Assert.Equal(7265.5f, cloud.GetPlayerTotalTimeInGame());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            CustomTimeController.instance = null;
            foreach (GameObject o in objects) UnityEngine.Object.DestroyImmediate(o);
        }
    }

    static void Invoke(object target, string method, params object[] args)
    {
        // Looks up a private instance method by name. A misspelt name gives null, and the call
        // then throws, failing the test. An overloaded name makes GetMethod throw instead.
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    /// <summary>An opponent's profile is a master from 300 wins, as the user's own, and the asset reused for a
    /// weaker opponent is no longer one.</summary>
    [Fact]
    public void OpponentProfileIsAMasterFromThreeHundredWins()
    {
        UserSettingsSO user = ScriptableObject.CreateInstance<UserSettingsSO>();
        EnemySettingsSO enemy = ScriptableObject.CreateInstance<EnemySettingsSO>();
        // 300 and 301 are at and above the threshold, 12 and 299 below. Because 299 comes after
        // 301 on the same enemy asset, the last step checks that master status is cleared, not
        // just never set.
        foreach (int wins in new[] { 300, 12, 301, 299 })
        {
            user.SetPlayerTotalWins(wins);
            enemy.Initialize(user);
            Assert.Equal(user.IsMasterPlayer(), enemy.IsMasterPlayer());
            Assert.Equal(wins >= 300, enemy.IsMasterPlayer());
        }
    }
}
