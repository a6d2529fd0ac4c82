/*
 * Covers the load and menu scenes. The loading bar hands off to the scene saved under NextScene,
 * the title leads to the colour pickers, and the settings panel sets language, input and volume.
 * Other checks cover the quit panel and the errors logged for a missing translation code or a bad
 * saved input value. Choices are stored in PlayerPrefs, and tests reopen scenes with Open, which
 * keeps them, to see them read back. Pickers reaches the colour pickers by waiting out the title
 * and clicking Start.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The loading screen and the menu.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Looked up on each use, since every scene load creates a new manager.
    /// </summary>
    private static MenuManager Menu { get { return Object.FindObjectOfType<MenuManager>(); } }

    /// <summary>The title, then the colour pickers.</summary>
    private static void Pickers()
    {
        Fresh("menu");
        // Two seconds let the title enable Start, and 1.5 s let the picker panel finish opening.
        Wait(2f);
        Run("click Start");
        Wait(1.5f);
    }

    [Fact]
    public void Loading_screen_fills_its_bar_in_the_saved_language_then_opens_the_next_scene()
    {
        Fresh("load", () =>
        {
            PlayerPrefs.SetInt("CurrentLanguage", (int)SystemLanguage.Spanish);
            PlayerPrefs.SetString("NextScene", "main");
        });
        // The bar starts at 0%. At 0.2 s it shows 60% with a width scale of 0.6, then moves to a
        // second phase whose percent is not fixed.
        Assert.Equal("Actualizando... 0%", TextOf("BarText"));
        Wait(0.2f);
        Assert.Equal("Actualizando... 60%", TextOf("BarText"));
        Assert.Equal(0.6f, Find<RectTransform>("Bar").localScale.x, 3);
        Wait(0.3f);
        Assert.Matches(@"^Cargando\.\.\. \d+%$", TextOf("BarText"));
        Wait(0.5f);
        // By 1 s the saved scene is open, and NextScene has been set back to "menu".
        Assert.Equal("main", SceneName);
        Assert.Equal("menu", PlayerPrefs.GetString("NextScene"));
    }

    [Fact]
    public void Title_reveals_a_blinking_start_button_and_menu_music_goes_on()
    {
        Fresh("menu");
        Button start = Find<Button>("Start");
        Text label = Find<Text>("StartText");
        // Start stays disabled and its label invisible until the title finishes.
        Assert.False(start.enabled);
        Assert.Equal(0f, label.color.a);

        Wait(2f);
        Assert.True(start.enabled);
        // At 2 s the label is at alpha 200/255 (about 0.784). Later it falls below that, which is
        // the blinking.
        Assert.Equal(200f / 255f, label.color.a, 3);
        Wait(1.5f);
        Assert.True(label.color.a < 200f / 255f);

        AudioSource music = Find<AudioSource>("AmbientMenu");
        Assert.True(music.isPlaying);
        // Still playing after one full clip length.
        Wait(music.clip.length);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void Colour_button_tints_the_label_moves_the_highlight_and_selects_the_turret()
    {
        Pickers();
        // With no saved colour, the player's blue turret starts selected.
        Assert.True(Find<Animator>("PlayerTurretBlue").GetCurrentAnimatorStateInfo(0).IsName("SELECTED"));

        Run("click PlayerGreen");
        Wait(1f);
        // The label takes the picked colour at alpha 200/255, the highlight moves onto the button,
        // and the turret animators swap states.
        Assert.Equal(new Color(0f, 1f, 0f, 200f / 255f), Find<Image>("PlayerLabel").color);
        Assert.Equal(Find<RectTransform>("PlayerGreen").anchoredPosition, Find<RectTransform>("PlayerSelected").anchoredPosition);
        Assert.True(Find<Animator>("PlayerTurretGreen").GetCurrentAnimatorStateInfo(0).IsName("SELECTED"));
        Assert.True(Find<Animator>("PlayerTurretBlue").GetCurrentAnimatorStateInfo(0).IsName("IDLE"));
        Assert.Equal(new Color(1f, 0f, 0f, 200f / 255f), Find<Image>("EnemyLabel").color);
    }

    [Fact]
    public void Start_game_refuses_equal_colours_and_saves_different_ones()
    {
        Pickers();
        AudioSource sound = Find<AudioSource>("AudioMenu");
        Button startGame = Find<Button>("StartGame");
        Run("click PlayerRed");
        Run("click EnemyRed");
        // Equal colours play the Error clip and disable StartGame at once. The error shows by 0.5
        // s, and the button comes back by 1.5 s with nothing saved and no scene change.
        Run("click StartGame");
        Assert.Equal("Error", sound.clip.name);
        Assert.False(startGame.interactable);
        Wait(0.5f);
        Assert.True(Find<Animator>("ColorError").GetCurrentAnimatorStateInfo(0).IsName("SHOWERROR"));
        Assert.False(startGame.interactable);
        Wait(1f);
        Assert.True(startGame.interactable);
        Assert.Equal("menu", SceneName);
        Assert.Equal("menu", PlayerPrefs.GetString("NextScene"));

        Run("click EnemyGreen");
        // Different colours play the Button clip, open the load scene and save 2 and 3, with
        // NextScene set to "main" for the match.
        Run("click StartGame");
        Assert.Equal("Button", sound.clip.name);
        Wait(0.5f);
        Assert.Equal("load", SceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerColor"));
        Assert.Equal(3, PlayerPrefs.GetInt("EnemyColor"));
        Assert.Equal("main", PlayerPrefs.GetString("NextScene"));
    }

    [Fact]
    public void Escape_goes_back_to_the_title_closes_settings_and_toggles_the_quit_panel()
    {
        Pickers();
        Run("key Escape");
        Wait(1.5f);
        Assert.Equal(MenuManager.eState.TITLE, Menu.CurrentState);
        Assert.NotNull(Find("TitlePanel"));
        Assert.Null(Find("StartPanel"));

        // Settings opens and closes the config panel.
        Run("click Settings");
        Assert.NotNull(Find("ConfigPanel"));
        Run("click Settings");
        Assert.Null(Find("ConfigPanel"));
        Run("click Settings");
        // With settings open, Escape only closes them and does not open the quit panel.
        Run("key Escape");
        Wait(0.1f);
        Assert.Null(Find("ConfigPanel"));
        Assert.Null(Find("QuitPanel"));

        Run("key Escape");
        Wait(0.1f);
        Assert.NotNull(Find("QuitPanel"));
        Run("click No");
        Assert.Null(Find("QuitPanel"));
        // After No closed it, Escape opens the quit panel again, so Yes below is clicked on an
        // open panel.
        Run("key Escape");
        Wait(0.1f);
        Assert.False(Application.quitRequested);
        Run("click Yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Language_toggle_retranslates_every_text_and_is_kept_for_the_next_scenes()
    {
        Fresh("menu");
        Run("click Settings");
        Wait(0.1f);
        // With nothing saved, English starts selected.
        Assert.True(Find<Toggle>("English").isOn);
        // Turning on Spanish retranslates the texts at once. The volume label changes a frame
        // later, and the choice is saved as the SystemLanguage value.
        Run("toggle Spanish");
        Assert.Equal("Empezar", TextOf("StartText"));
        Assert.Equal("Idioma", TextOf("LanguageText"));
        Assert.Equal("Deslizar", TextOf("SlidingText"));
        Wait(0.1f);
        Assert.Equal("Volumen  100%", TextOf("VolumeText"));
        Assert.Equal((int)SystemLanguage.Spanish, PlayerPrefs.GetInt("CurrentLanguage"));

        // Open keeps PlayerPrefs, so the reloaded menu starts in Spanish with the toggles
        // matching.
        Open("menu");
        Assert.Equal("Empezar", TextOf("StartText"));
        Run("click Settings");
        Wait(0.1f);
        Assert.True(Find<Toggle>("Spanish").isOn);
        Assert.False(Find<Toggle>("English").isOn);

        // A manager asked for a text before its Awake, as on an inactive object, reads the saved choice.
        LanguageManager scene = Object.FindObjectOfType<LanguageManager>();
        // A component added to an inactive object has not run Awake. Its tables are copied from
        // the scene's manager by reflection so that GetFromCode can look codes up.
        GameObject inactive = new GameObject("InactiveLanguage");
        inactive.SetActive(false);
        LanguageManager early = inactive.AddComponent<LanguageManager>();
        foreach (string field in new[] { "m_translates", "m_texts" })
        {
            FieldInfo f = typeof(LanguageManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            f.SetValue(early, f.GetValue(scene));
        }
        // It still answers in Spanish from the saved choice and leaves the saved value as it was.
        Assert.Equal("Empezar", early.GetFromCode("start"));
        Assert.Equal((int)SystemLanguage.Spanish, PlayerPrefs.GetInt("CurrentLanguage"));
    }

    [Fact]
    public void Input_method_is_saved_shown_and_used_by_the_match()
    {
        Fresh("menu");
        Run("click Settings");
        Wait(0.1f);
        Assert.True(Find<Toggle>("TapButton").isOn);
        // The two toggles act as a pair: Sliding saves 1 and turns TapButton off.
        Run("toggle Sliding");
        Assert.Equal(1, PlayerPrefs.GetInt("InputMethod"));
        Assert.False(Find<Toggle>("TapButton").isOn);

        Open("menu");
        Run("click Settings");
        Wait(0.1f);
        Assert.True(Find<Toggle>("Sliding").isOn);

        // Only the player colour is set, and the saved sliding input leaves the match with no Left
        // or Right buttons.
        PlayerPrefs.SetInt("PlayerColor", 2);
        Open("main");
        Wait(4f);
        Assert.Equal(GameManager.eState.PLAYING, Object.FindObjectOfType<GameManager>().CurrentState);
        Assert.Null(Find("Left"));
        Assert.Null(Find("Right"));
    }

    [Fact]
    public void Volume_slider_sets_saves_and_shows_the_listener_volume()
    {
        Fresh("menu");
        Run("click Settings");
        Run("slide Volume 0.456");
        Assert.Equal(0.456f, AudioListener.volume);
        Assert.Equal(0.456f, PlayerPrefs.GetFloat("ListenerVolume"));
        // The slider's exact value goes to the listener and to ListenerVolume, while the label
        // rounds 45.6 to 46%.
        Assert.Equal("Volume  46%", TextOf("VolumeText"));
    }

    [Fact]
    public void A_code_missing_from_the_translations_gives_an_empty_text_and_an_error()
    {
        Fresh("menu");
        LanguageManager lang = Object.FindObjectOfType<LanguageManager>();
        // An unknown code returns an empty string and writes the error to the console, which is
        // captured here.
        string log = Console(() => Assert.Equal(string.Empty, lang.GetFromCode("noSuchCode")));
        Assert.Contains("ERROR PR - LanguageManager :: Code[ noSuchCode ] cannot be found in translation", log);
    }

    [Fact]
    public void A_saved_input_method_out_of_range_is_logged_not_thrown()
    {
        // 5 is neither of the two toggles' values, so opening settings logs the error and leaves
        // both toggles off instead of throwing.
        Fresh("menu", () => PlayerPrefs.SetInt("InputMethod", 5));
        string log = Console(() =>
        {
            Run("click Settings");
            Wait(0.1f);
        });
        Assert.Contains("ERROR PR - InputPanel :: Input toggle error", log);
        Assert.False(Find<Toggle>("TapButton").isOn);
        Assert.False(Find<Toggle>("Sliding").isOn);
    }
}
