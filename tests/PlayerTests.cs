using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : Play
{
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static int Animation => Player.GetComponent<Animator>().GetInteger("CurrentAnimation");

    [Fact]
    public void RunningFacesTheWayWithStepsAndDustInTheGroundColour()
    {
        Level(1);
        Touch("Player", "OnCollisionStay2D", "Ground");
        Engine.HoldAxis("Horizontal", -1f);
        Run(1f);
        Assert.Equal((-7f, 180f, 1), (Body.velocity.x, Player.transform.eulerAngles.y, Animation));
        Assert.Equal((3, 3), (Count("RunSound"), Count("RunParticles")));
        Assert.Equal(Get<SpriteRenderer>("Ground").color, Get<ParticleSystem>("RunParticles").main.startColor);
        Engine.HoldAxis("Horizontal", 0f);
        Run(FRAME);
        Assert.Equal((0f, 0), (Body.velocity.x, Animation));
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        Level(1);
        Touch("Feet", "OnTriggerStay2D", "Ground");
        Engine.PressKey(KeyCode.Space);
        Run(FRAME);
        Assert.Equal(13f, Body.velocity.y);
        Assert.Equal((1, 1), (Count("JumpSound"), Count("JumpParticles")));
        Touch("Feet", "OnTriggerExit2D", "Ground");
        Run(0.5f);
        Body.velocity = new Vector2(0f, -3f);
        Engine.PressKey(KeyCode.Space);
        Run(FRAME);
        Assert.Equal((-3f, 3), (Body.velocity.y, Animation));
    }

    [Fact]
    public void ClimbsLaddersAndJumpsOff()
    {
        Level(1);
        Touch("Player", "OnTriggerStay2D", "Ladder");
        Engine.HoldAxis("Vertical", 1f);
        Run(FRAME);
        Assert.Equal((0f, 4f, 5), (Body.gravityScale, Body.velocity.y, Animation));
        Engine.HoldAxis("Vertical", -1f);
        Run(FRAME);
        Assert.Equal((-4f, 6), (Body.velocity.y, Animation));
        Engine.HoldAxis("Vertical", 0f);
        Engine.PressKey(KeyCode.Space);
        Run(FRAME);
        Assert.Equal((1f, 13f), (Body.gravityScale, Body.velocity.y));
    }

    [Fact]
    public void PushesBoxesSlower()
    {
        Level(1);
        Touch("Player", "OnTriggerStay2D", "Box");
        Engine.HoldAxis("Horizontal", 1f);
        Run(FRAME);
        Assert.Equal((5f, 4), (Body.velocity.x, Animation));
        Touch("Player", "OnTriggerExit2D", "Box");
        Run(FRAME);
        Assert.Equal(7f, Body.velocity.x);
    }

    [Fact]
    public void PausesResumesAndRestarts()
    {
        Level(2);
        PlayerController player = Player.GetComponent<PlayerController>();
        Engine.PressKey(KeyCode.Escape);
        Run(FRAME);
        Assert.Equal((true, false, false), (Engine.Find("PausePanel").activeSelf, Engine.Find("MainPanel").activeSelf, Music.isPlaying));
        Assert.True(Time.timeScale < 0.001f);
        player.ButtonClickAction(1);
        Assert.Equal((false, true, true, 1f), (Engine.Find("PausePanel").activeSelf, Engine.Find("MainPanel").activeSelf, Music.isPlaying, Time.timeScale));
        player.ButtonClickAction(0);
        Engine.PressKey(KeyCode.Escape);
        Run(FRAME);
        Assert.False(Engine.Find("PausePanel").activeSelf);
        AudioClip track = Music.clip;
        Engine.PressKey(KeyCode.R);
        Run(FRAME);
        Assert.True(Engine.Find("FadeOut").activeSelf);
        Assert.NotSame(track, Music.clip);
        Run(1f);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.NotSame(player.gameObject, Player);
    }

    [Fact]
    public void PauseIsRefusedWhileRestartingOrDead()
    {
        Level(1);
        Player.GetComponent<PlayerController>().ButtonClickAction(2);
        Player.GetComponent<PlayerController>().ButtonClickAction(0);
        Assert.False(Engine.Find("PausePanel").activeSelf);
        Run(1f + FRAME);
        Touch("Player", "OnCollisionEnter2D", "Spike");
        Player.GetComponent<PlayerController>().ButtonClickAction(0);
        Assert.False(Engine.Find("PausePanel").activeSelf);
    }

    [Fact]
    public void CrushedPlayerBurstsIntoPartsAtFreePoints()
    {
        Level(1);
        GameObject player = Player;
        player.transform.position = new Vector3(-6f, 1f, 0f);
        foreach (PlayerDeathPoint point in Field<PlayerDeathPoint[]>(player.GetComponent<PlayerController>(), "DeathPoints"))
            point.gameObject.SendMessage("OnTriggerStay2D", Get<Collider2D>("Ground"));
        Run(FRAME);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        GameObject[] parts = Engine.Objects.Where(o => o.name.StartsWith("BodyPart")).ToArray();
        Assert.Equal(7, parts.Length);
        Assert.All(parts, part => Assert.Null(Physics2D.OverlapPoint(part.transform.position)));
        CameraMovementController camera = Get<CameraMovementController>("GameController");
        Assert.Same(Engine.Find("BodyPart0"), camera.Player);
        Assert.Null(Get<ScalerController>("Block"));
        Assert.Equal(1, Count("DeathSound"));
        Run(0.5f);
        Assert.True(Camera.main.orthographicSize < 5f);
        Run(0.5f);
        Assert.NotSame(player, Player);
    }

    [Fact]
    public void SpikesKill()
    {
        Level(1);
        Touch("Player", "OnCollisionEnter2D", "Spike");
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(7, Engine.Objects.Count(o => o.name.StartsWith("BodyPart")));
    }

    [Fact]
    public void TheStarLeadsToTheNextLevel()
    {
        Level(1);
        Touch("Player", "OnCollisionEnter2D", "Star");
        Run(FRAME);
        Assert.Equal((1, 1), (Count("StarParticles"), Count("StarCollectSound")));
        Assert.Null(Get<ScalerController>("Block"));
        Run(1f);
        Assert.Equal(("Level2", 2), (SceneManager.GetActiveScene().name, PlayerPrefs.GetInt("Progress", 0)));
    }

    [Fact]
    public void StarPointerShowsTheWayWhenTheStarIsFar()
    {
        Level(1);
        SpriteRenderer pointer = Get<SpriteRenderer>("StarPointer");
        Assert.Equal((1.5f, 1f, 0f, 0.8f), (pointer.transform.position.x, pointer.transform.position.y, pointer.transform.eulerAngles.z, pointer.color.a));
        Player.transform.position = new Vector3(13f, 1f, 0f);
        Run(FRAME);
        Assert.Equal(0.064f, pointer.color.a, 4);
        Player.transform.position = new Vector3(16f, 1f, 0f);
        Run(FRAME);
        Assert.Equal(0f, pointer.color.a);
        Player.transform.position = new Vector3(20f, -9f, 0f);
        Run(FRAME);
        Assert.Equal((20f, -7.5f, 90f), (pointer.transform.position.x, pointer.transform.position.y, pointer.transform.eulerAngles.z));
    }

    [Fact]
    public void CameraFollowsWithSlackAndClosesWhenThePlayerStands()
    {
        Level(1);
        Transform camera = Camera.main.transform;
        Engine.HoldAxis("Horizontal", 1f);
        Run(2f);
        Assert.InRange(Player.transform.position.x - camera.position.x, 1.25f, 4f);
        Engine.HoldAxis("Horizontal", 0f);
        Run(0.8f);
        Assert.InRange(Player.transform.position.x - camera.position.x, 1.2f, 1.3f);
        Run(3f);
        Assert.Equal(Player.transform.position.x, camera.position.x, 1);
        Player.transform.position = new Vector3(50f, 1f, 0f);
        Run(5f);
        Assert.Equal(30f, camera.position.x, 1);
    }
}
