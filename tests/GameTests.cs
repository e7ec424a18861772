/*
 * Plays each feature through Game as the console would, by loading scenes, stepping frames,
 * clicking, landing and passing. It then checks the objects, PlayerPrefs and the captured console
 * output. Engine, Time, the PlayerPrefs file and Console are shared statics, so the assembly
 * attribute stops tests from running in parallel. Sounds are counted from the 'PlayOneShot' lines
 * that AudioSource logs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// A fresh instance per test gives each test an empty log, which then gathers the output from
    /// every Start within that test.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    void Start(string scene, params (string key, int value)[] prefs)
    {
        // DeleteAll also rewrites the prefs file, so nothing saved by earlier tests or runs
        // survives.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        // A test that ends on the death page leaves timeScale at 0, and loading a scene does not
        // reset it.
        Time.timeScale = 1;
        Game.Load(scene);
        Console.SetOut(log);
    }

    /// <summary>
    /// Find sees only active objects, so reading a hidden one throws instead of failing an assert.
    /// </summary>
    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static Vector3 Position(string name) => GameObject.Find(name).transform.position;
    static Vector3 Velocity => Get<Rigidbody2D>("Player").velocity;
    int Played(string clip) => Regex.Matches(log.ToString(), "PlayOneShot " + clip).Count;
    /// <summary>
    /// Single throws unless exactly one active object with the tag is a clone.
    /// </summary>
    static GameObject Clone(string tag) => GameObject.FindGameObjectsWithTag(tag).Single(g => g.name.EndsWith("(Clone)"));
    static bool Grey(Image image) => Math.Abs(image.color.r - 100 / 255f) < 1e-6 && Math.Abs(image.color.a - 100 / 255f) < 1e-6;

    static void Hold(float seconds)
    {
        Game.Run("press");
        // Waiting one frame less makes the gap from the press frame to the release frame equal
        // seconds. Hold(0.5) is a press frame, 24 waiting frames and a release frame, so press and
        // release are 25 frames apart.
        Game.Wait(seconds - Game.Frame_Time);
        Game.Run("release");
    }

    [Fact]
    public void Lobby_shows_badge_progress_and_role()
    {
        // 7 stars against the first threshold of 10 gives 7/10 and a fill of 0.7, and the default
        // role 1 ends up saved.
        Start("Start", ("Starnumber", 7));
        Assert.Equal("徽章1", Get<Image>("smollbadge").sprite.name);
        Assert.Equal("7/10 ", Get<Text>("Text_home").text);
        Assert.Equal(0.7, Get<Image>("Image_home").fillAmount, 0.001);
        Assert.Null(Get<Image>("Home_Image").sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Confirm_Select_role"));

        Start("Start", ("Starnumber", 10), ("Confirm_Select_role", 5));
        Assert.Equal("徽章2", Get<Image>("smollbadge").sprite.name);
        Assert.Equal("10/30 ", Get<Text>("Text_home").text);
        Assert.Equal("角色5", Get<Image>("Home_Image").sprite.name);
        Assert.Equal("角色5", Get<Image>("Show_Image").sprite.name);
    }

    [Fact]
    public void Play_loads_the_game()
    {
        Start("Start");
        Game.Click("BG", "OnPointerClick_Play");
        Assert.Equal("Game_BangBang", Game.Scene);
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void Gift_page_opens_closes_and_shows_a_claimed_day()
    {
        var today = DateTime.Now;
        Start("Start");
        Game.Click("BG", "OnPointerClick_Gift");
        Assert.NotNull(GameObject.Find("Get_Button"));
        Assert.False(Grey(Get<Image>("Get_Button")));
        Game.Click("BG", "OffPointerClick_Gift");
        Assert.Null(GameObject.Find("Get_Button"));

        Start("Start", ("signData_Year", today.Year), ("signData_Month", today.Month), ("signData_Day", today.Day));
        Game.Click("BG", "OnPointerClick_Gift");
        Assert.True(Grey(Get<Image>("Get_Button")));
        Assert.Equal("已领取", Get<Text>("Get_Button_Text").text);
    }

    [Fact]
    public void Claim_gives_five_stars_once_a_day()
    {
        Start("Start", ("Starnumber", 8));
        Game.Click("BG", "OnPointerClick_Gift");
        // 8 stars plus the 5 claimed gives 13, shown against the next threshold of 30.
        Game.Click("BG", "OnPointerClick_Get");
        Assert.Equal(13, PlayerPrefs.GetInt("Starnumber"));
        Assert.Equal("已 领 取", Get<Text>("Get_Button_Text").text);
        Assert.True(Grey(Get<Image>("Get_Button")));
        Assert.Equal("13/30 ", Get<Text>("Text_home").text);
        Game.Click("BG", "OnPointerClick_Get");
        Assert.Equal(13, PlayerPrefs.GetInt("Starnumber"));

        // Game.Load rather than Start keeps the saved sign date, so the claim is refused again.
        Game.Load("Start");
        Game.Click("BG", "OnPointerClick_Gift");
        Game.Click("BG", "OnPointerClick_Get");
        Assert.Equal(13, PlayerPrefs.GetInt("Starnumber"));
    }

    [Fact]
    public void Jump_charges_from_the_hold_after_a_landing()
    {
        Start("Game_BangBang");
        Hold(0.5f);
        Assert.Equal(0, Velocity.y);

        Game.Land("仙人掌1");
        // A press while the pointer is over UI is ignored.
        Engine.PointerOverUI = true;
        Game.Run("press");
        Engine.PointerOverUI = false;
        Game.Run("release");
        Assert.Equal(0, Velocity.y);

        Hold(0.5f);
        Assert.Equal(0.75, Velocity.x, 0.001);
        Assert.Equal(2.025, Velocity.y, 0.001);
        Assert.Equal(1, Played("跳跃音效"));

        Game.Land("仙人掌1");
        // Right after a landing the hold gives nothing; after a 1 s wait it works again.
        Hold(0.5f);
        Assert.Equal(0, Velocity.y);
        Game.Wait(1);
        Hold(0.1f);
        Assert.Equal(0.81, Velocity.y, 0.001);

        Game.Land("仙人掌1");
        Game.Wait(1);
        Hold(1.5f);
        Assert.Equal(4.05, Velocity.y, 0.001);

        Game.Land("仙人掌1");
        Game.Wait(1);
        // Frames of 1/60 s around 25 frames of 0.02 s put 0.5 + 1/60 s between press and release.
        // The expected speed scales with that time, not with the frame count.
        Engine.Press(KeyCode.Space);
        Engine.Step(1 / 60f);
        Game.Wait(0.5f);
        Engine.Release(KeyCode.Space);
        Engine.Step(1 / 60f);
        Assert.Equal(4.05 * (0.5 + 1 / 60.0), Velocity.y, 0.001);
    }

    [Fact]
    public void Landing_scores_a_new_cactus_and_a_pipe_ends_the_game()
    {
        Start("Game_BangBang");
        Game.Land("仙人掌1");
        Assert.Equal(0, Played("得分音效"));
        Game.Pass("仙人掌1");
        // Pass makes exactly one new Pipeblank clone, and landing on it twice still plays only one
        // score sound.
        var next = Clone("Pipeblank").name;
        Game.Land(next);
        Game.Land(next);
        Assert.Equal(1, Played("得分音效"));

        // Ground is tagged Pipe; landing on it shows Die_UI and sets timeScale to 0, as
        // ScreenInit_BangBang.Cause_Die does.
        Game.Land("Ground");
        Assert.NotNull(GameObject.Find("Die_UI"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Course_spawns_ahead_and_clears_behind()
    {
        Start("Game_BangBang");
        Game.Pass("仙人掌1");
        var next = Clone("Pipeblank");
        Assert.InRange(next.transform.position.x, 7, 8);
        Assert.Equal("1", Get<Text>("Score").text);
        Game.Land(next.name);
        Game.Frame();
        Assert.Null(GameObject.Find("仙人掌1"));

        Game.Pass("Background");
        Assert.Null(GameObject.Find("Background"));
        Assert.Equal(30, GameObject.Find("背景(Clone)").transform.position.x);
    }

    [Fact]
    public void Camera_follows_forward_only()
    {
        Start("Game_BangBang");
        Game.Pass("仙人掌1");
        var x = Clone("Pipeblank").transform.position.x;
        Game.Land(Clone("Pipeblank").name);
        Assert.Equal(x, Position("Main Camera").x);
        Game.Land("Ground");
        Assert.Equal(x, Position("Main Camera").x);
    }

    [Fact]
    public void Cloud_and_bird_come_back_ahead_and_the_bird_chirps()
    {
        Start("Game_BangBang");
        // The first chirp is expected between 4.9 and 5.1 s after Start returns, and the next
        // between 7.8 and 8.0 s.
        Game.Wait(4.9f);
        Assert.Equal(0, Played("小鸟音效"));
        Game.Wait(0.2f);
        Assert.Equal(1, Played("小鸟音效"));
        Game.Wait(2.7f);
        Assert.Equal(1, Played("小鸟音效"));
        Game.Wait(0.2f);
        Assert.Equal(2, Played("小鸟音效"));

        Game.Pass("仙人掌1");
        Game.Land(Clone("Pipeblank").name);
        Game.Frame();
        var camera = Position("Main Camera");
        Assert.InRange(Position("云").x, camera.x + 4.9f, camera.x + 5);
        Assert.InRange(Position("云").y, camera.y + 4, camera.y + 6.5f);
        Assert.InRange(Position("小鸟").x, camera.x + 4.9f, camera.x + 5);
        Assert.InRange(Position("小鸟").y, camera.y, camera.y + 4.5f);
    }

    [Fact]
    public void Pause_resume_countdown_and_skip()
    {
        Start("Game_BangBang", ("Music", 1));
        Assert.True(Get<AudioListener>("Main Camera").enabled);
        Game.Click("Canvas", "OnPointerClick_Go_on");
        Game.Click("Canvas", "OnPointerClick_Pause");
        Assert.NotNull(GameObject.Find("Pause_UI"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Timer321"));
        Assert.Equal(0, Time.timeScale);
        Game.Wait(2.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<AudioListener>("Main Camera").enabled);

        Game.Click("Canvas", "OnPointerClick_Go_on");
        Assert.True(Get<AudioListener>("Main Camera").enabled);
        Assert.Null(GameObject.Find("Pause_UI"));
        Assert.NotNull(Clone("Timer321"));
        // The countdown ends between 2.4 and 2.5 s of frames, although game time is frozen, since
        // Engine.Step scales each frame by timeScale 0.
        Game.Wait(2.4f);
        Assert.Equal(0, Time.timeScale);
        Game.Wait(0.1f);
        Assert.Equal(1, Time.timeScale);

        PlayerPrefs.SetInt("Music", 0);
        Game.Frame();
        Assert.False(Get<AudioListener>("Main Camera").enabled);
        Game.Click("Canvas", "OnPointerClick_Pause");
        Game.Click("Canvas", "OnPointerClick_Skip");
        Assert.Equal("Start", Game.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void End_page_countdown_drains_each_frame()
    {
        Start("Game_BangBang");
        Game.Land("Ground");
        var image = Get<Image>("Die_UI");
        var fill = image.fillAmount;
        Game.Wait(0.2f);
        // 10 frames lower the fill by 0.02, which is 0.002 each, even with time frozen at scale 0.
        Assert.Equal(fill - 0.02, image.fillAmount, 0.0001);
    }
}
