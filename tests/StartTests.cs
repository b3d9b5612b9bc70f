/*
 * Checks that, with saved progress 3, pressing Play in the menu loads Level3 and keeps the same
 * music source playing one of two named clips.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void PlayFromTheMenuLoadsTheLevelReachedWithGameplayMusic()
    {
        PlayerPrefs.SetInt("Progress", 3);
        Boot();
        AudioSource music = Music;
        Get<MenuManager>("MenuManager").Play();
        Run(1f);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Run(FRAME);
        // The source captured before the scene load must still be the current one afterwards.
        Assert.Same(music, Music);
        Assert.True(music.isPlaying);
        Assert.Contains(music.clip.name, new[] { "Caves", "Heights" });
    }
}
