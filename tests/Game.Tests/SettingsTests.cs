/*
 * These tests check the pause menu options (music, sound, steering style and language) by tapping
 * through them in free ride. They then read the screen text, which objects are visible, the sound
 * mixer's current snapshot and the language stored in Configuration. PauseFreeRide reaches the
 * pause menu and returns the saved data, and Choose applies one fixed set of choices. Passing that
 * data back into PauseFreeRide restarts the game, which shows whether the choices persist. The
 * last test checks text lookup directly on a fresh data folder, without playing.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

// The pause menu's options and the language choice, as the player makes them in free ride.
public class SettingsTests
{
    // Garage (tutorial skipped) -> free ride -> the pause menu.
    static string PauseFreeRide(string data = null)
    {
        data = GameRun.Start(data);
        // The tutorial is detected by its screen path, so a restart on saved data does not tap a
        // button that is absent.
        if (GameRun.Screen().Contains("GuiTutorial/")) GameRun.Run("tap _btnSkip");
        foreach (string c in new[] { "frames 30", "tap _btnSelectMissions", "frames 200", "tap _btnFreeRide", "frames 30", "tap _btnPlay", "frames 400", "tap _btnPause", "frames 30" })
            GameRun.Run(c);
        Assert.Contains("GuiPause/_textMissionType", GameRun.Screen());
        return data;
    }

    // Music and sound off, the wheel on the left, Spanish.
    static void Choose()
    {
        // The five frames after opening the language picker let it appear before Spanish is tapped
        // and confirmed.
        foreach (string c in new[] { "tap _btnMusic", "tap _btnSound", "tap _SteeringWheel", "tap _rightControls", "tap _btnLanguague", "frames 5", "tap _btnEs", "tap _btnOk", "frames 5" })
            GameRun.Run(c);
    }

    static string MixerSnapshot()
    {
        SoundManager sound = Object.FindObjectOfType<SoundManager>();
        // The private _allsound field is read by reflection, and the name of its mixer's current
        // snapshot is what the tests compare with "nosound".
        var snapshot = (AudioMixerSnapshot)typeof(SoundManager).GetField("_allsound", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sound);
        return snapshot.audioMixer.current.name;
    }

    static bool Shown(string name) => EngineHost.FindActive(name) != null;

    [Fact]
    public void PauseMenuChoicesTakeEffect()
    {
        PauseFreeRide();
        Assert.Contains("GuiPause/_btnSound/Label = Sound", GameRun.Screen());
        Choose();
        Assert.Equal("nosound", MixerSnapshot());
        string screen = GameRun.Screen();
        Assert.Contains("GuiPause/_btnSound/Label = Sonido", screen);
        Assert.Contains("GuiPause/_btnResume/Label = Continuar", screen);
        Assert.Contains("GuiPause/_textMissionType = Conducción libre", screen);
        // The choices show the off icons for sound and music, the steering wheel image and the
        // left controls. The right controls and the arrows image must be hidden.
        Assert.True(Shown("_soundOff") && Shown("_musicOff") && Shown("_imgSteeringWheel_on") && Shown("_leftControls"));
        Assert.False(Shown("_rightControls") || Shown("_imgarrows_on"));

        GameRun.Run("tap _btnResume");
        GameRun.Run("frames 5");
        // After resuming, the joystick shows the wheel and no arrows, and the pause menu is gone.
        Assert.True(Shown("GuiJoystick") && Shown("_steeringWheel"));
        Assert.False(Shown("GuiPause") || Shown("_arrows"));

        GameRun.Run("tap _btnPause");
        // The map shows the car where it is (1 unit is 100 m) and a drag carries the car's marker with it.
        string before = GameRun.Screen();
        Vector3 car = Game.Instance.CarGameObject.transform.position;
        // The pointer's drawn y offset from the minimap equals the car's z times 0.01, checked to
        // two decimals. For example, a car at z = 250 puts the pointer 2.5 above the minimap.
        Assert.Equal(car.z * 0.01f, CityTests.Drawn(before, "_minimap/_carPointer").y - CityTests.Drawn(before, "GuiPause/_minimap").y, 2);
        GameRun.Run("drag _minimap 0 40");
        // A 40-unit drag moves the pointer by 0.4, compared with its position before the drag.
        Assert.Equal(0.4f, CityTests.Drawn(GameRun.Screen(), "_minimap/_carPointer").y - CityTests.Drawn(before, "_minimap/_carPointer").y, 2);
        GameRun.Run("tap _btnQuests");
        Assert.True(Shown("GuiQuests"));
        // The whole run, including the restarts and taps, must log no engine errors.
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PauseMenuChoicesAreKeptAcrossARestart()
    {
        string data = PauseFreeRide();
        Choose();

        PauseFreeRide(data);
        Assert.Equal("nosound", MixerSnapshot());
        string screen = GameRun.Screen();
        Assert.Contains("GuiPause/_btnMusic/Label = Música", screen);
        Assert.Contains("GuiPause/_textMissionType = Conducción libre", screen);
        Assert.True(Shown("_soundOff") && Shown("_musicOff") && Shown("_imgSteeringWheel_on") && Shown("_leftControls"));
        // The Spanish choice is read back from Configuration after the restart, not only from the
        // labels.
        Assert.Equal(eLanguague.Es, Configuration.Instance.getLanguague());
    }

    [Fact]
    public void AKeyTheTextsLackShowsTheKeyInEveryLanguage()
    {
        // Resetting the host and pointing it at a new data folder gives Configuration a fresh
        // state without starting a game.
        EngineHost.Reset();
        EngineHost.DataPath = GameRun.NewDataFolder();
        Configuration texts = Configuration.Instance;
        // A missing key comes back as the key itself, both before and after switching to Spanish
        // and also with the extra argument 5. An empty key gives an empty string.
        Assert.Equal("no_such_key", texts.GetLanguageValue("no_such_key"));
        texts.setLanguague(eLanguague.Es);
        Assert.Equal("Sonido", texts.GetLanguageValue("lbl_sound"));
        Assert.Equal("no_such_key", texts.GetLanguageValue("no_such_key", 5));
        Assert.Equal(string.Empty, texts.GetLanguageValue(""));
    }
}
