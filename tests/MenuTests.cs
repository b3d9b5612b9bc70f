using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static float TrackVolume(AudioSource music) => music.clip.name == "Menu theme" ? 0.8f : music.clip.name == "Menu waltz" ? 0.6f : -1f;

    [Fact]
    public void MenuMusicFadesInAndStaysThroughScenes()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.8f);
        Boot();
        AudioSource music = Music;
        Assert.True(music.isPlaying);
        Run(0.5f - FRAME);
        Assert.Equal(0.8f * TrackVolume(music) * 0.5f, music.volume, 3);
        Run(0.6f);
        Assert.Equal(0.8f * TrackVolume(music), music.volume, 3);
        Get<MenuManager>("MenuManager").Play();
        Run(1f + FRAME);
        Player.GetComponent<PlayerController>().ButtonClickAction(3);
        Run(1f + FRAME);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Same(music, Music);
    }

    [Fact]
    public void MusicFollowsTheSceneAndTheVolumeSetting()
    {
        Level(1);
        Assert.Equal(-1f, TrackVolume(Music));
        Player.GetComponent<PlayerController>().ButtonClickAction(3);
        Run(1f + FRAME);
        Assert.NotEqual(-1f, TrackVolume(Music));
        Get<Slider>("MusicSlider").value = 0.2f;
        Get<MenuManager>("MenuManager").SoundSliderChange(false);
        Run(1f + FRAME);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.2f * TrackVolume(Music), Music.volume, 3);
    }

    [Fact]
    public void AFinishedMenuTrackFadesOutAndTheOtherOneStarts()
    {
        Boot();
        AudioClip first = Music.clip;
        Run(first.length - 0.5f - FRAME);
        Assert.Equal(0.5f * TrackVolume(Music) * 0.5f, Music.volume, 2);
        Run(0.6f);
        Assert.NotSame(first, Music.clip);
        Assert.True(Music.volume < 0.05f);
    }

    [Fact]
    public void PanelsShowOneAtATime()
    {
        Boot();
        MenuManager menu = Get<MenuManager>("MenuManager");
        menu.Settings();
        Assert.Equal((false, true, false), Panels());
        menu.About();
        Assert.Equal((false, false, true), Panels());
        menu.Back();
        Assert.Equal((true, false, false), Panels());
    }

    static (bool, bool, bool) Panels() => (Engine.Find("MainPanel").activeSelf, Engine.Find("SettingsPanel").activeSelf, Engine.Find("AboutPanel").activeSelf);

    [Fact]
    public void SlidersStartAtTheSettingsAndSetTheIcons()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.9f);
        Boot();
        MenuManager menu = Get<MenuManager>("MenuManager");
        Sprite[] icons = Field<Sprite[]>(menu, "VolumeIcons");
        Slider sounds = Get<Slider>("SoundsSlider");
        Assert.Equal(0.5f, sounds.value);
        Assert.Equal(0.9f, Get<Slider>("MusicSlider").value);
        Assert.Same(icons[2], Get<Image>("MusicIcon").sprite);
        foreach ((float value, int icon) in new[] { (0f, 0), (0.7f, 1), (0.71f, 2) })
        {
            sounds.value = value;
            menu.SoundSliderChange(true);
            Assert.Equal(value, PlayerPrefs.GetFloat("SoundsVolume"));
            Assert.Same(icons[icon], Get<Image>("SoundsIcon").sprite);
        }
    }

    [Fact]
    public void PlayFadesOutAndLoadsLevel1WhenNoProgressIsStored()
    {
        Boot();
        Get<MenuManager>("MenuManager").Play();
        Assert.True(Engine.Find("FadeOut").activeSelf);
        Run(0.9f);
        Assert.Equal("MenuFromStart", SceneManager.GetActiveScene().name);
        Run(0.1f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitAsksTheApplicationToEndAfterAShortFade()
    {
        Boot();
        Get<MenuManager>("MenuManager").Quit();
        Run(0.25f);
        Assert.False(Engine.QuitRequested);
        Run(0.05f);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ButtonsSoundAndGrowUnderThePointer()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.4f);
        Boot();
        ButtonSoundController button = Get<ButtonSoundController>("Play");
        button.OnPointerEnter(new PointerEventData());
        AudioSource select = Get<AudioSource>("SelectSound");
        Assert.Equal(0.4f, select.volume);
        Assert.InRange(select.pitch, 0.95f, 1.05f);
        Run(0.05f);
        Assert.InRange(button.transform.localScale.x, 1.01f, 1.09f);
        Run(0.1f);
        Assert.Equal(1.1f, button.transform.localScale.x);
        button.OnPointerExit(new PointerEventData());
        Run(0.15f);
        Assert.Equal(1f, button.transform.localScale.x);
        button.OnPointerDown(new PointerEventData());
        Assert.True(Get<AudioSource>("ClickSound").isPlaying);
        button.OnPointerEnter(new PointerEventData());
        Run(0.2f);
        Get<MenuManager>("MenuManager").About();
        Assert.Equal(1f, button.transform.localScale.x);
        Run(1.2f);
        Assert.True(select == null);
        Assert.NotNull(Engine.Find("ClickSound"));
    }

    [Fact]
    public void HintShowsOnlyWhileItsButtonIsHovered()
    {
        Boot();
        GameObject hint = Engine.Find("Hint");
        ButtonHintController button = Get<ButtonHintController>("Settings");
        Assert.False(hint.activeSelf);
        button.OnPointerEnter(new PointerEventData());
        Assert.True(hint.activeSelf);
        button.OnPointerExit(new PointerEventData());
        Assert.False(hint.activeSelf);
        button.OnPointerEnter(new PointerEventData());
        Get<MenuManager>("MenuManager").Settings();
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void MenuCharacterRunsTurnsAndIdles()
    {
        Boot();
        Rigidbody2D body = Get<Rigidbody2D>("MenuPlayer");
        Animator anim = Get<Animator>("MenuPlayer");
        Assert.Equal((7f, 1), (body.velocity.x, anim.GetInteger("CurrentAnimation")));
        Run(1.7f);
        Run(FRAME);
        Assert.Equal(-7f, body.velocity.x);
        bool idled = false;
        for (int i = 0; i < 20 * 60 && !idled; i++)
        {
            Run(FRAME);
            idled = body.velocity.x == 0f && anim.GetInteger("CurrentAnimation") == 0;
        }
        Assert.True(idled);
    }

    [Fact]
    public void RestingMouseBlursTheMenuAndMovingItClearsIt()
    {
        Boot();
        MenuPlayerController character = Get<MenuPlayerController>("MenuPlayer");
        DepthOfField depth = Field<DepthOfField>(character, "depthOfField");
        Image image = Get<Image>("Quit");
        Engine.SetMousePosition(new Vector3(100f, 100f, 0f));
        Run(1.45f);
        Assert.Equal(0.1f, depth.focusDistance.value);
        Run(0.1f);
        Assert.Equal(1f, depth.focusDistance.value);
        Run(1f);
        Assert.Equal((0.4f, 0.2f), (image.color.r, image.color.a));
        Get<ButtonSoundController>("About").OnPointerEnter(new PointerEventData());
        Run(0.5f);
        Assert.Equal(0.1f, depth.focusDistance.value);
        Assert.Equal((1f, 1f), (image.color.r, image.color.a));
    }

    [Fact]
    public void EndScreenGoesBackToTheMenuFromLevel1OrQuits()
    {
        Level(9);
        Touch("Player", "OnCollisionEnter2D", "Star");
        Run(1f + FRAME);
        Assert.Equal("EndScreen", SceneManager.GetActiveScene().name);
        EndScreenController end = Get<EndScreenController>("EndScreen");
        end.Quit();
        Run(0.3f);
        Assert.True(Engine.QuitRequested);
        end.Menu();
        Assert.Equal(1, PlayerPrefs.GetInt("Progress", 0));
        Run(1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
