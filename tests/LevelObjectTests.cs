using System.Linq;
using UnityEngine;
using Xunit;

public class LevelObjectTests : Play
{
    static readonly Color StartColor = new Color(60, 49, 36, 255) / 255;
    static readonly Color ScaleColor = new Color(0.2641509f, 0.09065933f, 0.05357778f, 1);
    static readonly Color DecreaseColor = new Color(0.23137259f, 0.73885935f, 0.9960784f, 1);

    [Fact]
    public void ScalersGrowWhileThePlayerStandsOnThem()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.5f);
        Level(1);
        AudioSource sound = Get<AudioSource>("ScalerSound");
        Assert.Equal((false, 0.2f), (sound.isPlaying, sound.volume));
        Touch("Block", "OnCollisionStay2D", "Player");
        Assert.True(sound.isPlaying);
        Run(1f);
        Assert.True(sound.isPlaying);
        Transform block = Engine.Find("Block").transform;
        Assert.Equal(1.5f, block.localScale.x, 4);
        Assert.Equal(ScaleColor, Get<SpriteRenderer>("Block").color);
        Touch("Block", "OnCollisionExit2D", "Player");
        Assert.False(sound.isPlaying);
        Run(0.5f);
        Assert.Equal(1.5f, block.localScale.x, 4);
        Assert.Equal(StartColor, Get<SpriteRenderer>("Block").color);
        Touch("Block", "OnTriggerStay2D", "Feet");
        Assert.True(sound.isPlaying);
        Run(0.5f);
        Assert.Equal(1.75f, block.localScale.x, 4);
    }

    [Fact]
    public void CrystalsShrinkTheirScalerUntilTheyBurst()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.5f);
        Level(1);
        Transform block = Engine.Find("Block").transform;
        Transform crystal = Engine.Find("Crystal").transform;
        Material material = Get<SpriteRenderer>("Crystal").material;
        Touch("Crystal", "OnTriggerStay2D", "Block");
        Run(0.5f);
        Assert.Equal(0.375f, block.localScale.x, 3);
        Assert.Equal(0.5f, crystal.localScale.x, 3);
        Assert.Equal(0.25f, crystal.GetChild(0).localScale.x, 3);
        Assert.Equal(DecreaseColor, Get<SpriteRenderer>("Block").color);
        Assert.True(Get<AudioSource>("ScalerSound").isPlaying);
        Assert.Equal((Player.transform.position, crystal.position), (material.GetVector("_PlayerPos"), material.GetVector("_Pos")));
        Run(0.5f);
        Assert.True(crystal == null);
        Assert.Equal((1, 1), (Count("CrystalDeathParticles"), Count("CrystalDestroySound")));
        Assert.False(Get<AudioSource>("ScalerSound").isPlaying);
        float scale = block.localScale.x;
        Run(0.5f);
        Assert.Equal(scale, block.localScale.x);
    }

    [Fact]
    public void CrystalsHumNowAndThen()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.5f);
        Level(1);
        for (int i = 0; i < 3 * 60 && Engine.Find("CrystalAmbient") == null; i++)
            Run(FRAME);
        GameObject ambient = Engine.Find("CrystalAmbient");
        Assert.Equal(0.2f, ambient.GetComponent<AudioSource>().volume);
        Assert.Same(ambient.transform, Engine.Find("Crystal").transform.GetChild(1));
    }

    [Fact]
    public void JumpadsThrowThePlayerUpAtMostEveryFifteenHundredths()
    {
        Level(1);
        Animator anim = Get<Animator>("Jumpad");
        Touch("Jumpad", "OnCollisionStay2D", "Player");
        Assert.Equal((20f, true, 1), (Player.GetComponent<Rigidbody2D>().velocity.y, anim.GetBool("Activated"), Count("JumpadSound")));
        Run(FRAME);
        Touch("Jumpad", "OnCollisionStay2D", "Player");
        Assert.Equal((false, 1), (anim.GetBool("Activated"), Count("JumpadSound")));
        Run(0.15f);
        Touch("Jumpad", "OnCollisionStay2D", "Player");
        Assert.Equal(2, Count("JumpadSound"));
    }

    [Theory]
    [InlineData("JumpadBlock", "Jumpad", "JumpadDestroyParticles", "JumpadBreakSound")]
    [InlineData("ScalerBox", "ScalerBox", "BoxDestroyParticles", "BoxBreakSound")]
    public void OvergrownBlocksShakeThenBreak(string block, string shaking, string particles, string sound)
    {
        Level(1);
        Touch(block, "OnCollisionStay2D", "Player");
        Run(1.7f);
        Assert.True(Get<SpriteRenderer>(shaking).material.GetFloat("_ShakeStrength") > 0f);
        Assert.NotNull(Engine.Find(block));
        Run(0.4f);
        Assert.Null(Engine.Find(block));
        Assert.Equal((1, 1), (Count(particles), Count(sound)));
    }

    [Fact]
    public void BoxesBreakWhenAllButOneDeathPointAreCrushed()
    {
        PlayerPrefs.SetFloat("SoundsVolume", 0.3f);
        Level(1);
        BoxDeathPoint[] points = Field<BoxDeathPoint[]>(Get<BoxDestroyerConrtoller>("ScalerBox"), "DeathPoints");
        points[0].gameObject.SendMessage("OnTriggerStay2D", Get<Collider2D>("Box"));
        for (int i = 0; i < 3; i++)
        {
            points[i].gameObject.SendMessage("OnTriggerStay2D", Get<Collider2D>("Ground"));
            Run(FRAME);
            Assert.Equal(i < 2, Engine.Find("ScalerBox") != null);
        }
        Assert.Equal(0.3f, Get<AudioSource>("BoxBreakSound").volume);
        Assert.Equal(1, Count("BoxDestroyParticles"));
    }

    [Fact]
    public void DeathResetsEveryScaler()
    {
        Level(1);
        Touch("Block", "OnCollisionStay2D", "Player");
        Run(0.5f);
        Touch("Player", "OnCollisionEnter2D", "Spike");
        Run(FRAME);
        Assert.DoesNotContain(Engine.Objects, o => o.GetComponent<ScalerController>() != null);
        Assert.Equal(StartColor, Get<SpriteRenderer>("Block").color);
        Assert.False(Get<AudioSource>("ScalerSound").isPlaying);
        float scale = Engine.Find("Block").transform.localScale.x;
        Run(0.5f);
        Assert.Equal(scale, Engine.Find("Block").transform.localScale.x);
    }
}
