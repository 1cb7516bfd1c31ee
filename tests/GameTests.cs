/*
 * Drives the game's scene through text commands and checks what results: printed service lines,
 * object positions, on-screen texts and stored records. Each test gets a fresh scene from the
 * constructor and issues commands through Run, which passes them to Program.Execute in order. It
 * then reads the scene back through the Manager and Ui shortcuts and the captured console text.
 * Dots counts live tagged objects and Count tallies a phrase in the output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the example's scene afresh, with no stored records, and drives it with the
/// example's commands, the printed lines captured.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put back the console writer that was in place before capture began.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Printed returns this whole buffer, so an assertion also sees lines printed by every earlier
    /// command in the same test.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Not readonly because the info test rebuilds the scene partway through and must point the
    /// helpers at the new ship.
    /// </summary>
    private Ships ship;

    /// <summary>
    /// The records file is deleted and the static start flag cleared before Program.Build, so the
    /// scene starts with no stored results and not mid-round. A static field otherwise keeps its
    /// value from an earlier test. Output is redirected first so any lines printed while building
    /// are captured too.
    /// </summary>
    public GameTests()
    {
        File.Delete(PlayerPrefs.file);
        Ships.start = false;
        Console.SetOut(output);
        ship = Program.Build();
    }

    public void Dispose()
    {
        // Restores the original writer so later tests and the test runner print to the real
        // console again.
        Console.SetOut(console);
    }

    /// <summary>
    /// Looked up on every access rather than cached, so after a rebuild it follows the new ship's
    /// manager.
    /// </summary>
    private Gamemanager Manager => ship.manager.GetComponent<Gamemanager>();

    private UIManager Ui => ship.Uimanager.GetComponent<UIManager>();

    private string Printed => output.ToString();

    /// <summary>
    /// Commands run strictly in the order given, each one finishing before the next is passed on.
    /// </summary>
    private void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(ship, command);
        }
    }

    private static GameObject Spawn(GameObject prefab, float x, float y)
    {
        return UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
    }

    /// <summary>
    /// Squares and the bits they burst into are found under this same tag, so they count alongside
    /// plain dots.
    /// </summary>
    private static int Dots() => GameObject.FindGameObjectsWithTag("Dot").Length;

    /// <summary>
    /// Splitting on a phrase yields one more piece than it has non-overlapping occurrences. For
    /// example, "a x b x" split on "x" gives three pieces, so Count returns 2.
    /// </summary>
    private static int Count(string text, string part) => text.Split(part).Length - 1;

    private static string Text(GameObject obj) => obj.GetComponent<Text>().text;

    /// <summary>
    /// A round of that many seconds, ended by a dot dropped on the ship, then the result's reveal.
    /// </summary>
    private void PlayRound(string seconds)
    {
        Run("start", "wait " + seconds);
        // A dot placed on the ship's current position ends the round, and the five-second wait
        // that follows gives the result screen time to appear.
        Spawn(Manager.dot, ship.transform.position.x, ship.transform.position.y);
        Run("wait 5");
    }

    [Fact]
    public void StartUpSetsTheScreenLoadsAdsSignsInAndTypesTheTitle()
    {
        // After one second the title has typed only three letters, and by four seconds it reads in
        // full.
        Run("wait 1");
        Assert.Equal("sur", Text(Ui.names));
        Run("wait 3");
        Assert.Equal("survive", Text(Ui.names));
        Assert.Equal("(0.00, 0.00, -15.00)", Ui.bts.transform.position.ToString());
        Assert.Contains("Screen: 1280x720 full screen", Printed);
        Assert.Contains("Ads: YOUR_INTERSTITIAL_AD_UNIT_ID loaded", Printed);
        Assert.Contains("Play Games: activated", Printed);
        Assert.Contains("Social: signed in", Printed);
    }

    [Fact]
    public void StartHidesTheTitleSlidesThePanelsAndBeginsWaveOne()
    {
        // Waiting four seconds first lets the title finish typing before start hides it.
        Run("wait 4", "start");
        Assert.False(Ui.names.activeSelf);
        Assert.True(Ships.start);
        Assert.Equal("wave 1", ship.stagetext.text);
        Run("wait 1.1");
        Assert.Equal("(-0.50, 0.00, 0.00)", Ui.move1.transform.position.ToString());
        Assert.Equal("(-0.50, 0.00, 0.00)", Ui.move2.transform.position.ToString());
        Assert.Equal("(0.00, -6.75, 0.00)", Ui.bts.transform.position.ToString());
    }

    [Fact]
    public void TheJoystickSteersTheShipButDriftIsIgnored()
    {
        // A full push to the right for one second carries the ship to x 4.92. The timer shows
        // elapsed seconds with two decimals.
        Run("start", "move 1 0", "wait 1");
        Assert.Equal("(4.92, 0.18, -0.12)", ship.transform.position.ToString());
        Assert.Equal("1.00", ship.time.text);
        // A push of 0.01 on each axis leaves the ship where it was while the clock keeps running.
        Run("move 0.01 0.01", "wait 1");
        Assert.Equal("(4.92, 0.18, -0.12)", ship.transform.position.ToString());
        Assert.Equal("2.00", ship.time.text);
    }

    [Fact]
    public void WavesComeEveryThreeSecondsAndTheWaveNumberRisesEveryFifteen()
    {
        // The ship is parked far from the play area so no dot reaches it and ends the round during
        // the waits.
        ship.transform.position = new Vector3(500, 500);
        // No dots at 2.9 seconds and twenty at 3.1, so the first wave lands at three seconds.
        Run("start", "wait 2.9");
        Assert.Equal(0, Dots());
        Run("wait 0.2");
        Assert.Equal(20, Dots());
        // The total wait comes to 15.1 seconds, just past fifteen, so the wave label reads 2 and
        // status is 2.
        Run("wait 12");
        Assert.Equal("wave 2", ship.stagetext.text);
        Assert.Equal(2, Manager.status);
    }

    [Fact]
    public void AWaveIsCappedAtFiftyAnEdgeAboutOneInTwentyASquare()
    {
        ship.transform.position = new Vector3(500, 500);
        // Starting from status 12 gives a wave that would exceed the cap. Four edges of fifty make
        // 200 objects, and the 1 to 30 range allows for chance around the expected ten squares.
        Manager.status = 12;
        Run("start", "wait 3.1");
        GameObject[] wave = GameObject.FindGameObjectsWithTag("Dot");
        Assert.Equal(200, wave.Length);
        Assert.InRange(wave.Count(o => o.GetComponent<Explosion>() != null), 1, 30);
    }

    [Theory]
    [InlineData(false, -7.46f, 2f, 1, -1)]
    [InlineData(true, 10.4f, -2f, -1, 1)]
    [InlineData(false, 3f, 5.54f, -1, -1)]
    [InlineData(true, -3f, -6.42f, 1, 1)]
    public void SpawnsArePushedInwardFromTheirEdge(bool square, float x, float y, int signX, int signY)
    {
        // Each case places a dot or square just beyond one edge. Both velocity signs must point
        // back toward the centre; for instance x -7.46 needs a positive x speed.
        GameObject spawned = Spawn(square ? Manager.square : Manager.dot, x, y);
        Run("wait 0.02");
        Vector3 velocity = spawned.GetComponent<Rigidbody>().velocity;
        Assert.Equal(signX, Math.Sign(velocity.x));
        Assert.Equal(signY, Math.Sign(velocity.y));
    }

    [Fact]
    public void ADotVanishesOnTouchingAWallOrTheShip()
    {
        // The first dot sits at the wall and the second at the ship's starting position. The third
        // is clear of both and must survive.
        GameObject atWall = Spawn(Manager.dot, -8, 0);
        GameObject atShip = Spawn(Manager.dot, -0.08f, 0.18f);
        GameObject free = Spawn(Manager.dot, 3, 3);
        Run("wait 0.02");
        Assert.DoesNotContain(atWall, Engine.objects);
        Assert.DoesNotContain(atShip, Engine.objects);
        Assert.Contains(free, Engine.objects);
    }

    [Fact]
    public void ASquareBurstsAfterFourSecondsIntoBitsThatVanishAfterTen()
    {
        // The bit template is made heavy before the square spawns. The bits are later checked to
        // lie within about 0.32 units of (3, 3), because a square distance of 0.1 is 0.32 squared.
        GameObject bit = Manager.square.GetComponent<Explosion>().dots;
        bit.GetComponent<Rigidbody>().mass = 1000;
        GameObject square = Spawn(Manager.square, 3, 3);
        square.GetComponent<Rigidbody>().mass = 1000;
        // The square still exists at 3.9 seconds and is gone by 4.1.
        Run("wait 3.9");
        Assert.Contains(square, Engine.objects);
        Run("wait 0.2");
        Assert.DoesNotContain(square, Engine.objects);
        GameObject[] bits = GameObject.FindGameObjectsWithTag("Dot");
        Assert.Equal(Explosion.amount, bits.Length);
        Assert.All(bits, b => Assert.InRange((b.transform.position - new Vector3(3, 3)).sqrMagnitude, 0, 0.1));
        Vector3 drift = bits[0].GetComponent<Rigidbody>().velocity;
        // Calling Acting by hand must change the bit's velocity.
        bits[0].GetComponent<Dots>().Acting();
        Assert.NotEqual(drift, bits[0].GetComponent<Rigidbody>().velocity);
        // At 13.9 seconds all bits remain, and by 14.2, about ten seconds after the burst, none
        // do.
        Run("wait 9.8");
        Assert.Equal(Explosion.amount, Dots());
        Run("wait 0.3");
        Assert.Equal(0, Dots());
    }

    [Fact]
    public void TheShieldGuardsForFiveSecondsAndReturnsAfterThirty()
    {
        ship.transform.position = new Vector3(500, 500);
        // After one short step the cooldown shows 29 s, counted in whole seconds.
        Run("start", "shield", "wait 0.02");
        Assert.Contains("Audio: shield at loudness 1", Printed);
        Assert.Equal("29 s", ship.shieldcooltime.text);
        // A dot 0.6 above the shielded ship is destroyed, and the round carries on.
        GameObject dot = Spawn(Manager.dot, 500, 500.6f);
        Run("wait 0.02");
        Assert.DoesNotContain(dot, Engine.objects);
        Assert.True(Ships.start);
        // The shield is still up at about 4.9 seconds and down by 5.0. After a further 25.1
        // seconds the button is back and the countdown reads 30 s again.
        Run("wait 4.9");
        Assert.True(ship.shield.activeSelf);
        Run("wait 0.1");
        Assert.False(ship.shield.activeSelf);
        Assert.False(ship.shieldbt.activeSelf);
        Run("wait 25.1");
        Assert.True(ship.shieldbt.activeSelf);
        Assert.False(ship.shcooltime.activeSelf);
        Assert.Equal("30 s", ship.shieldcooltime.text);
    }

    [Fact]
    public void AHitEndsTheRoundOnceWithExplosionShakeAndReset()
    {
        // The ship is moved off its start first, so the reset checked at the end is a real change.
        Run("wait 4", "start", "move 1 0", "wait 1", "move 0 0");
        Vector3 camera = ship.cameras.transform.position;
        Spawn(Manager.dot, ship.transform.position.x, ship.transform.position.y);
        List<string> sprites = new List<string>();
        bool shook = false;
        // Frames are stepped one by one so every sprite change and camera offset is seen. The
        // second dot at frame 10 must not replay the boom or vibration.
        for (int frame = 0; frame < 60; frame++)
        {
            if (frame == 10)
            {
                Spawn(Manager.dot, ship.transform.position.x, ship.transform.position.y);
            }
            Engine.Frame();
            string sprite = ship.GetComponent<SpriteRenderer>().sprite.name;
            // Only changes are recorded, so the list is the sprite sequence explosion 1 to 8.
            if (sprites.LastOrDefault() != sprite)
            {
                sprites.Add(sprite);
            }
            shook |= !ship.cameras.transform.position.Equals(camera);
        }
        Assert.Equal(Enumerable.Range(1, 8).Select(i => "explosion " + i), sprites);
        Assert.Equal(1, Count(Printed, "Audio: boom"));
        Assert.Equal(1, Count(Printed, "Handheld: vibrate"));
        Assert.True(shook);
        Assert.Equal(camera, ship.cameras.transform.position);
        Assert.Equal("(-4.93, 0.00, 0.00)", Ui.move1.transform.position.ToString());
        Assert.Equal("(0.00, -1.82, 0.00)", Ui.move2.transform.position.ToString());
        Assert.Equal("(-0.08, 0.18, -0.12)", ship.transform.position.ToString());
    }

    [Fact]
    public void TheResultShowsTheRoundAndSavesOnlyALongerOneAsTheBest()
    {
        // A round under ten seconds prints as "00:0" plus the seconds. The first round becomes the
        // best, the previous best shows zero, and the new-record mark is on.
        PlayRound("2.54");
        string first = Text(Manager.t2);
        Assert.Equal("00:0" + ship.time.text, first);
        Assert.True(Manager.totalre.activeSelf);
        Assert.Equal("00:0" + PlayerPrefs.GetFloat("BestRe").ToString("0.00", CultureInfo.InvariantCulture), first);
        Assert.Equal("00:00.00", Text(Manager.a2));
        Assert.True(Manager.newrec.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Total"));
        Run("exit");
        // A shorter second round leaves the first as the best, with no new-record mark, while
        // Total still counts both rounds.
        PlayRound("1");
        Assert.Equal(first, Text(Manager.a2));
        Assert.False(Manager.newrec.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("Total"));
        Assert.Equal(3, PlayerPrefs.GetInt("ts"));
    }

    [Fact]
    public void EveryFourthResultShowsTheInterstitial()
    {
        // Integer division gives 0 ads for rounds 1 to 3, 1 for rounds 4 to 7, and 2 at round 8.
        for (int round = 1; round <= 8; round++)
        {
            PlayRound("1");
            Assert.Equal(round / 4, Count(Printed, "Ads: showing YOUR_INTERSTITIAL_AD_UNIT_ID"));
            Run("exit");
        }
    }

    [Fact]
    public void ExitHidesTheResultResetsTheWavesAndClearsTheDots()
    {
        // Status starts at 3 so that its return to 1 after exit shows a real reset.
        Manager.status = 3;
        PlayRound("1");
        Assert.Equal(0, Dots());
        Spawn(Manager.dot, 3, 3);
        Run("exit", "wait 0.02");
        Assert.Equal(0, Dots());
        Assert.False(Manager.totalre.activeSelf);
        Assert.Equal(1, Manager.status);
    }

    [Fact]
    public void InfoShowsTheStoredBestAndTotalPlayTimeAcrossRuns()
    {
        Run("info");
        Assert.True(Ui.info.activeSelf && Ui.info2.activeSelf);
        Assert.Equal("00:00.00", Ui.a1.GetComponent<TextMesh>().text);
        Assert.Equal("00:00:00.00", Ui.a2.GetComponent<TextMesh>().text);
        Run("close");
        Assert.False(Ui.info.activeSelf || Ui.info2.activeSelf);
        // Records are written directly, then the scene is rebuilt, and info shows the new best and
        // total.
        PlayerPrefs.SetFloat("BestRe", 15.78f);
        PlayerPrefs.SetInt("tm", 59);
        PlayerPrefs.SetInt("ts", 59);
        PlayerPrefs.SetInt("tms", 90);
        Ui.TotalPlaytime(0, 0, 15);
        ship = Program.Build();
        Run("info");
        Assert.Equal("00:15.78", Ui.a1.GetComponent<TextMesh>().text);
        Assert.Equal("01:00:00.05", Ui.a2.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void RankReportsTheBestAndAchievementsListTheMilestonesMet()
    {
        // A stored best of 150 seconds reaches the leaderboard as 150000, that is 150 times 1000.
        PlayerPrefs.SetFloat("BestRe", 150);
        PlayRound("1");
        Run("rank", "achievements");
        Assert.Contains("Social: leaderboard YOUR_LEADERBOARD_ID 150000", Printed);
        Assert.Contains("Social: achievements YOUR_ACHIEVEMENT_ID_1, YOUR_ACHIEVEMENT_ID_6" + Environment.NewLine, Printed);
        Run("exit");
        // Calling Resultcall with 181 directly, then waiting out the reveal, adds achievement 7 to
        // the list.
        Manager.Resultcall(181);
        Run("wait 5", "achievements");
        Assert.Contains("YOUR_ACHIEVEMENT_ID_6, YOUR_ACHIEVEMENT_ID_7" + Environment.NewLine, Printed);
    }

    [Fact]
    public void VibrationAndSoundToggleTheirSpritesAndSettings()
    {
        // One toggle of each turns it off. The dot placed at the ship's starting position gives a
        // hit that must play silently and without vibration.
        Run("vibe", "sound");
        Assert.Equal("vibration off", Manager.q1.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("sound off", Manager.q2.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(ship.vibe);
        Assert.Equal(0, Manager.bgsound.volume);
        Spawn(Manager.dot, -0.08f, 0.18f);
        Run("start", "wait 2");
        Assert.Contains("Audio: boom (silent)", Printed);
        Assert.DoesNotContain("Handheld: vibrate", Printed);
        Run("vibe", "sound");
        Assert.Equal("vibration on", Manager.q1.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("sound on", Manager.q2.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(ship.vibe);
        Assert.Equal(1, Manager.eff.volume);
    }

    [Fact]
    public void TheBackKeyTogglesTheQuitDialogAndYesEndsTheRun()
    {
        Run("escape");
        Assert.True(Manager.quit.activeSelf && Manager.quit2.activeSelf);
        Run("escape");
        Assert.False(Manager.quit.activeSelf || Manager.quit2.activeSelf);
        Run("escape", "no");
        Assert.False(Manager.quit.activeSelf || Manager.quit2.activeSelf);
        // Program.Main reads commands from console input. The line that teset prints in the last
        // test must be absent, so the run must stop at yes before reading the next line.
        Console.SetIn(new StringReader("yes\nteset\n"));
        Program.Main();
        Assert.Contains("Application: quit", Printed);
        Assert.DoesNotContain("chekckekeckekw", Printed);
    }

    [Fact]
    public void RateBannerAndTesetReachTheirServices()
    {
        // One short step first lets startup finish before the three commands run.
        Run("wait 0.02", "rate", "banner", "teset");
        Assert.Contains("Application: open https://play.google.com/store/apps/details?id=", Printed);
        Assert.Contains("Ads: YOUR_BANNER_AD_UNIT_ID loaded", Printed);
        Assert.Contains("Ads: showing YOUR_BANNER_AD_UNIT_ID, test devices SIMULATOR, YOUR_TEST_DEVICE_ID", Printed);
        Assert.Contains("Debug: chekckekeckekw", Printed);
    }
}
