/*
 * Tests two settings paths on components built directly on new GameObjects: switching language
 * through the localized-text controller, and the sound toggle with its saved preference. The
 * language test loads one language through the container, switches through the controller, and
 * checks that a bound label follows its ScriptableText and that the change event fired once. The
 * sound test points PLAYER_DATA at a fresh folder and clears PlayerPrefs, turns sound off through
 * a settings button, then builds a second settings button to check that the saved choice mutes the
 * effect sources again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTextTests
{
    [Fact]
    public void LanguageChangeReachesALocalizedLabel()
    {
        var english = ScriptableObject.CreateInstance<LanguagesSO>();
        english.languageID = "Engleski";
        var russian = ScriptableObject.CreateInstance<LanguagesSO>();
        russian.languageID = "Ruski";
        var play = ScriptableObject.CreateInstance<ScriptableText>();
        play.numberInXML = 6;
        var container = ScriptableObject.CreateInstance<ScriptableTextContainer>();
        container.languagesSos.Add(english);
        container.languagesSos.Add(russian);
        container.scriptableTexts.Add(play);

        var controller = new GameObject("LocalisedTextsController").AddComponent<LocalisedTextsController>();
        controller.sTextContainer = container;
        int changes = 0;
        controller.languageChangedEvent.AddListener(() => changes++);

        var label = new GameObject("PlayLabel");
        // The label stays inactive until its Text and LocalizeMe are both set, so the enable-time
        // setup sees both fields filled.
        label.SetActive(false);
        label.AddComponent<Text>().font = new Font();
        label.AddComponent<LocalizeMe>().textKontainer = play;
        label.SetActive(true);

        // The loaded text is kept so the later NotEqual proves that the switch changed the label
        // and did not leave it as loaded.
        container.LoadTextFromXMLString("Engleski");
        string englishText = label.GetComponent<Text>().text;
        controller.ChangeLanguage(russian);
        Assert.NotEqual(englishText, label.GetComponent<Text>().text);
        Assert.Equal(play.textData, label.GetComponent<Text>().text);
        Assert.Same(russian, controller.currentLanguage);
        // Only one event is expected: the load through the container does not count, only
        // ChangeLanguage does.
        Assert.Equal(1, changes);
    }

    [Fact]
    public void SoundOffMutesTheEffectsAndStaysOffOnTheNextRun()
    {
        Environment.SetEnvironmentVariable("PLAYER_DATA", PlayerRun.NewFolder("data"));
        PlayerPrefs.DeleteAll();
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // Sized to hold one entry per SoundType value; the entries are left null.
        sound.clips = new AudioClip[Enum.GetValues(typeof(SoundType)).Length];
        new GameObject("MixerController").AddComponent<MixerController>();
        GameObject settings = Settings();
        settings.GetComponent<SettingsGameplayButton>().ToggleSoundClicked();
        Assert.All(sound.effectSources, s => Assert.True(s.mute));
        Assert.False(sound.musicSource.mute);
        // The choice must also reach prefs.json in EngineLoop.DataFolder, with the sound key saved
        // as 0.
        Assert.Contains("\"IsSoundEnabledKey\": 0", File.ReadAllText(Path.Combine(EngineLoop.DataFolder, "prefs.json")));

        // Unmuting by hand before building a fresh settings button shows that the saved value, not
        // leftover state, mutes the effects again.
        sound.effectSources.ToList().ForEach(s => s.mute = false);
        Settings();
        Assert.All(sound.effectSources, s => Assert.True(s.mute));
    }

    static GameObject Settings()
    {
        var g = new GameObject("SettingsGameplayButton");
        // Kept inactive until the four on/off objects are assigned, so they exist when the
        // component first runs on activation.
        g.SetActive(false);
        var button = g.AddComponent<SettingsGameplayButton>();
        button.soundOn = new GameObject(); button.soundOff = new GameObject();
        button.musicOn = new GameObject(); button.musicOff = new GameObject();
        g.SetActive(true);
        return g;
    }
}
