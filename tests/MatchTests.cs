/*
 * Drives the main scene's match through GameTest's helpers. Each test loads the scene, mostly
 * through Match, which waits out the countdown and returns the GameManager once play has begun.
 * The test then steps it with host commands, single frames and waits, and reads back components
 * found by name. Lanes are the RowManager objects Row0 to Row4. Bullets come from one shared pool,
 * and the sign of each bullet's forward z tells the player's from the enemy's. Finished ends a
 * match early by giving every lane to one side.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The match in the main scene, and the rules it rests on.</summary>
public class MatchTests : GameTest
{
    /// <summary>
    /// These match the colours saved as PlayerColor 2 and EnemyColor 3, and the tints checked below
    /// are derived from them.
    /// </summary>
    private static readonly Color RED = new Color(1f, 0f, 0f);
    private static readonly Color GREEN = new Color(0f, 1f, 0f);

    private static RowManager Row(int index) { return Find<RowManager>("Row" + index); }

    /// <summary>A pooled bullet of that side fired straight into the lane's cube.</summary>
    private static void Hit(bool player, int row)
    {
        // Takes the first idle pooled bullet whose forward z is positive for the player, or not
        // positive for the enemy. First throws if no such bullet is free.
        BulletManager bullet = All<BulletManager>().First(b => !b.GetBulletActive && (b.transform.forward.z > 0f) == player);
        bullet.SetBulletActive(true);
        // Placing it on the lane itself means the hit needs no flight time.
        bullet.transform.position = Row(row).transform.position;
        // One frame lets the collision, lane change and score update run before the caller
        // asserts.
        EngineLoop.RunFrame(Program.FRAME);
    }

    /// <summary>A match that one side ends at once by holding every lane.</summary>
    private static GameManager Finished(RowManager.eType side)
    {
        // With neither turret firing, no stray bullet can change a lane after the loop below sets
        // them.
        GameManager game = Match(null, false, false);
        // Owning all five lanes is what ends the match before the time limit, as the defeat case
        // checks against MAX_GAME_TIME.
        for (int i = 0; i < 5; i++) Row(i).UpdateType(side);
        // A short wait gives the GameManager frames to see the full board and finish.
        Wait(0.1f);
        Assert.Equal(GameManager.eState.FINISHED, game.CurrentState);
        return game;
    }

    /// <summary>The match is over with that result, its text and both lane counts shown.</summary>
    private static void AssertResult(GameManager game, GameManager.eFinalResult result, string text, string playerLanes, string enemyLanes)
    {
        Assert.Equal(GameManager.eState.FINISHED, game.CurrentState);
        Assert.Equal(result, game.FinalResult);
        // The label is translated, so the same result reads "Empate" for a TIE under Spanish.
        Assert.Equal(text, TextOf("Result"));
        Assert.Equal((playerLanes, enemyLanes), (TextOf("PlayerLanes"), TextOf("EnemyLanes")));
    }

    [Fact]
    public void Match_starts_covered_counts_down_then_fades_in_and_plays()
    {
        // Fresh is used instead of Match so the covered start and the countdown can be watched
        // from the first frame.
        Fresh("main", () => PlayerPrefs.SetInt("PlayerColor", 2));
        GameManager game = Object.FindObjectOfType<GameManager>();
        Material fade = Find<Renderer>("FadeScreen").material;
        Assert.Equal(1f, fade.GetFloat("_MainAlpha"));
        Wait(0.1f);
        // The digits change one second apart: "3" at 0.1 s, "2" at 1.1 s and "1" at 2.1 s. The
        // state is still LOADING then, with the screen fully covered.
        Assert.Equal("3", Find<TextMesh>("Countdown").text);
        Wait(1f);
        Assert.Equal("2", Find<TextMesh>("Countdown").text);
        Wait(1f);
        Assert.Equal("1", Find<TextMesh>("Countdown").text);
        Assert.Equal(GameManager.eState.LOADING, game.CurrentState);
        Assert.Equal(1f, fade.GetFloat("_MainAlpha"));

        // By 3.6 s from load the fade alpha has reached 0 and play has begun.
        Wait(1.5f);
        Assert.Equal(GameManager.eState.PLAYING, game.CurrentState);
        Assert.Equal(0f, fade.GetFloat("_MainAlpha"));
        AudioSource music = Find<AudioSource>("AmbientGame");
        Assert.True(music.isPlaying);
        Wait(1f);
        // The volume is compared to three decimal places.
        Assert.Equal(0.2f, music.volume, 3);
        // The player's material is its chosen red scaled by 0.75.
        Assert.Equal(RED * 0.75f, Find<Renderer>("Player").material.GetColor("_MainColor"));
    }

    [Fact]
    public void Player_moves_one_lane_a_step_by_buttons_or_by_holding_the_screen_and_stays_on_the_board()
    {
        Match(null, true, false);
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        // One Left from the start gives lane 1, so the player starts in lane 2 and moves one lane
        // per click.
        Run("click Left");
        Assert.Equal(1, player.GetRow);
        Run("click Left");
        Run("click Left");
        // The third Left would go below 0, but the player stays on lane 0, lined up with Row0.
        Assert.Equal(0, player.GetRow);
        Assert.Equal(Row(0).transform.position.x, player.transform.position.x);

        // InputMethod 1 selects holding the screen, and Match reloads the scene so the player
        // starts again from lane 2.
        Match(() => PlayerPrefs.SetInt("InputMethod", 1), true, false);
        player = Object.FindObjectOfType<PlayerController>();
        // x 1080 is the right edge of the 1080-wide screen set by Fresh. The press moves the
        // player one lane at once, and holding moves it on to 4.
        Run("touch 1080 960");
        Wait(0.1f);
        Assert.Equal(3, player.GetRow);
        // Holding for another second ends on lane 4, the last one, under Row4.
        Wait(1f);
        Assert.Equal(4, player.GetRow);
        Assert.Equal(Row(4).transform.position.x, player.transform.position.x);
        // A hold at the left edge moves left again.
        Run("touch 0 960");
        Wait(0.2f);
        Assert.Equal(3, player.GetRow);
        // Once released, the player stops moving.
        Run("release");
        Wait(1f);
        Assert.Equal(3, player.GetRow);
    }

    [Fact]
    public void Enemy_wanders_and_both_turrets_fire_bullets_of_their_colour_every_half_second()
    {
        Match();
        EnemyController enemy = Object.FindObjectOfType<EnemyController>();
        BulletManager[] bullets = All<BulletManager>();
        // Both sides share one pool of 128 bullets.
        Assert.Equal(128, bullets.Length);

        HashSet<int> rows = new HashSet<int>();
        // Bullets already in flight when counting starts are seeded here so they are not counted
        // as new shots.
        HashSet<BulletManager> flying = new HashSet<BulletManager>(bullets.Where(b => b.GetBulletActive));
        int playerShots = 0, enemyShots = 0;
        for (int frame = 0; frame < 90; frame++)
        {
            EngineLoop.RunFrame(Program.FRAME);
            rows.Add(enemy.GetRow);
            foreach (BulletManager b in bullets)
            {
                // A bullet that has gone idle is dropped, so its next use from the pool counts as
                // a new shot. If Add returns false, the bullet was already counted.
                if (!b.GetBulletActive) flying.Remove(b);
                if (!b.GetBulletActive || !flying.Add(b)) continue;
                bool mine = b.transform.forward.z > 0f;
                if (mine) playerShots++;
                else enemyShots++;
                // A bullet's tint is its side's colour moved three quarters toward white, e.g. red
                // gives (1, 0.75, 0.75).
                Color tint = Color.Lerp(mine ? RED : GREEN, Color.white, 0.75f);
                Assert.Equal(tint, b.GetComponent<Renderer>().material.GetColor("_MainColor"));
            }
        }
        // More than one distinct lane seen means the enemy moved.
        Assert.True(rows.Count > 1);
        // The 5 to 7 range allows one shot either way around the count expected in 90 frames.
        Assert.InRange(playerShots, 5, 7);
        Assert.InRange(enemyShots, 5, 7);
    }

    [Fact]
    public void A_hit_paints_the_lane_and_scores_by_who_held_it()
    {
        // Hits are made right after loading, before the countdown ends, and they still paint and
        // score.
        Fresh("main", () => { PlayerPrefs.SetInt("PlayerColor", 2); PlayerPrefs.SetInt("EnemyColor", 3); });
        Hit(true, 0);
        Assert.Equal(RowManager.eType.PLAYER, Row(0).GetCurrentType);
        // Red halfway to white is (1, 0.5, 0.5, 1). Color times a float scales all four channels,
        // so halving it gives (0.5, 0.25, 0.25, 0.5).
        Assert.Equal(Color.Lerp(RED, Color.white, 0.5f) * 0.5f, Find<Renderer>("Cube0").material.GetColor("_MainColor"));
        // A score counts the lanes a side holds, so the point moves when the enemy retakes lane 0.
        Assert.Equal(("1", "0"), (TextOf("PlayerScore"), TextOf("EnemyScore")));
        Assert.Equal(RED, Find<Text>("PlayerScore").color);

        Hit(false, 0);
        Assert.Equal(RowManager.eType.ENEMY, Row(0).GetCurrentType);
        Assert.Equal(("0", "1"), (TextOf("PlayerScore"), TextOf("EnemyScore")));

        // Hitting a lane the side already holds changes neither score.
        Hit(false, 0);
        Assert.Equal(("0", "1"), (TextOf("PlayerScore"), TextOf("EnemyScore")));

        // Taking one away from a score of 0 still shows 0.
        Object.FindObjectOfType<GameManager>().m_playerScore.ChangeScore(-1, Color.clear);
        Assert.Equal("0", TextOf("PlayerScore"));
    }

    [Fact]
    public void Timer_counts_down_turning_red_alerts_at_ten_and_ends_the_match_at_zero()
    {
        GameManager game = Match(null, true, false);
        Text timer = Find<Text>("Timer");
        // The timer shows about 30 minus the elapsed game time, within a second either way.
        Assert.InRange(float.Parse(timer.text), 29f - game.CurrentGameTime, 31f - game.CurrentGameTime);
        Assert.Equal(1f, timer.color.r);
        Assert.True(timer.color.g < 1f);
        Assert.True(Find<Animator>("Timer").GetCurrentAnimatorStateInfo(0).IsName("IDLE"));
        while (game.CurrentGameTime < 20.1f) Wait(0.1f);
        Assert.True(Find<Animator>("Timer").GetCurrentAnimatorStateInfo(0).IsName("ALERT"));

        // This passes the limit. The player, the only side firing, holds one lane and wins 1 to 0.
        Wait(10.5f);
        AssertResult(game, GameManager.eFinalResult.PLAYER, "Victory", "1", "0");
    }

    [Fact]
    public void Result_is_tie_or_defeat_by_lane_count_at_the_limit_or_when_one_side_holds_every_lane()
    {
        GameManager game = Finished(RowManager.eType.ENEMY);
        Assert.True(game.CurrentGameTime < game.MAX_GAME_TIME);
        AssertResult(game, GameManager.eFinalResult.ENEMY, "Defeat", "0", "5");

        // No one fires, so no lane is taken, and at the limit the equal 0 to 0 counts give a TIE,
        // shown in Spanish.
        game = Match(() => PlayerPrefs.SetInt("CurrentLanguage", (int)SystemLanguage.Spanish), false, false);
        Wait(29.5f);
        AssertResult(game, GameManager.eFinalResult.TIE, "Empate", "0", "0");
    }

    [Fact]
    public void Escape_pauses_everything_and_escape_or_resume_plays_on()
    {
        GameManager game = Match(null, true, false);
        EnemyController enemy = Object.FindObjectOfType<EnemyController>();
        Run("key Escape");
        // The pause takes a moment to settle. After 1.2 s, time runs at 0.1 rather than stopping,
        // and the music drops to 0.1.
        Wait(1.2f);
        Assert.Equal(GameManager.eState.PAUSED, game.CurrentState);
        Assert.NotNull(Find("PauseLayer"));
        Assert.Null(Find("Left"));
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.Equal(0.1f, Find<AudioSource>("AmbientGame").volume, 3);
        // The pause layer mirrors both scores.
        Assert.Equal(TextOf("PlayerScore"), TextOf("PlayerPauseScore"));
        Assert.Equal(TextOf("EnemyScore"), TextOf("EnemyPauseScore"));

        // The game time, enemy lane and every bullet's state and position are recorded. They must
        // not change over two seconds of paused time, even though timeScale is not zero.
        float time = game.CurrentGameTime;
        int row = enemy.GetRow;
        BulletManager[] bullets = All<BulletManager>();
        string before = string.Join(";", bullets.Select(b => b.GetBulletActive + " " + b.transform.position));
        Wait(2f);
        Assert.Equal(time, game.CurrentGameTime);
        Assert.Equal(row, enemy.GetRow);
        Assert.Equal(before, string.Join(";", bullets.Select(b => b.GetBulletActive + " " + b.transform.position)));

        // A second Escape resumes straight away.
        Run("key Escape");
        Wait(0.1f);
        Assert.Equal(GameManager.eState.PLAYING, game.CurrentState);
        Run("key Escape");
        Wait(0.1f);
        // Resume sets PLAYING at once. Time scale and the lane buttons come back only after the
        // 1.2 s transition.
        Run("click Resume");
        Assert.Equal(GameManager.eState.PLAYING, game.CurrentState);
        Wait(1.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Find("Left"));
    }

    [Fact]
    public void After_the_match_repeat_reopens_it_and_exit_or_escape_go_to_the_menu()
    {
        // Each pair gives a command and the scene expected after the loading screen has opened it.
        foreach ((string command, string next) in new[] { ("click Repeat", "main"), ("click Exit", "menu"), ("key Escape", "menu") })
        {
            // Finished reloads the main scene on each pass, so the previous command's scene change
            // does not carry over.
            Finished(RowManager.eType.PLAYER);
            Assert.Equal("Victory", TextOf("Result"));
            Run(command);
            Wait(0.1f);
            Assert.Equal("load", SceneName);
            Wait(1.5f);
            Assert.Equal(next, SceneName);
        }
    }

    [Fact]
    public void Elements_take_the_positions_set_for_the_nearer_of_16_9_and_16_10()
    {
        // With the height fixed at 1920, 1080 and 1000 wide give 1.78 and 1.92, both nearer 16:9
        // (1.78). 1150 wide gives 1.67, which is nearer 16:10 (1.6), so its row holds the other
        // positions.
        foreach ((int width, float x, float y, float quit, float bar) in new[] { (1080, -375f, 250f, 100f, 900f), (1000, -375f, 250f, 100f, 900f), (1150, -350f, 230f, 80f, 880f) })
        {
            // Fresh first resets the width to 1080, then this callback overrides it before the
            // scene loads.
            Fresh("menu", () => Screen.width = width);
            Wait(2f);
            Run("key Escape");
            Wait(0.1f);
            Assert.Equal(quit, Find<RectTransform>("QuitPanel").anchoredPosition.y);
            // No closes the quit panel, and Start moves on to the colour pickers.
            Run("click No");
            Run("click Start");
            Wait(1.5f);
            Assert.Equal(new Vector2(x, y), Find<RectTransform>("PlayerRed").anchoredPosition);

            // Open does not reset Screen, so the main scene sees the same width.
            Open("main");
            Assert.Equal(bar, Find<RectTransform>("TopBarBackground").anchoredPosition.y);
            Assert.Equal(bar, Find<RectTransform>("Timer").anchoredPosition.y);
        }
    }
}
