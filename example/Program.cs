/*
 * Plays the game headlessly from the start menu to quit. It registers the scene builders and boots
 * the start menu. It then alternates simulated time (Scenes.Run, Scenes.Step) with menu calls,
 * held axes, key presses and hand-sent contact messages. After each action it prints the active
 * scene's name and the values that should have changed, such as the music, Progress, velocity and
 * pause state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Boot("MenuFromStart");
        Scenes.Run(0.5f);
        AudioSource music = GameObject.FindGameObjectWithTag("MusicController").GetComponent<AudioSource>();
        Say("music " + music.clip.name + " at volume " + music.volume.ToString("0.00"));

        Engine.Find("MenuManager").GetComponent<MenuManager>().Play();
        Say("Play: fade-out shown " + Engine.Find("FadeOut").activeSelf);
        Scenes.Run(1.1f);
        Say("music " + music.clip.name + ", Progress " + PlayerPrefs.GetInt("Progress", 0));

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Engine.HoldAxis("Horizontal", 1f);
        Scenes.Run(0.5f);
        Say("run right: velocity " + Show(body.velocity) + ", at x " + player.transform.position.x.ToString("0.00"));

        // Ground is Untagged, so this staying contact makes FeetColliderIndicator set
        // is_grounded_out before Space is pressed.
        Engine.Find("Feet").SendMessage("OnTriggerStay2D", Engine.Find("Ground").GetComponent<Collider2D>());
        Engine.PressKey(KeyCode.Space);
        Scenes.Run(Scenes.FRAME);
        Engine.HoldAxis("Horizontal", 0f);
        Say("jump: velocity " + Show(body.velocity));

        // This is sent to every script on the Player; the Collision2D's gameObject is the Star
        // object, tagged Star.
        player.SendMessage("OnCollisionEnter2D", new Collision2D(Engine.Find("Star").GetComponent<Collider2D>()));
        Say("star taken");
        Scenes.Run(1.1f);
        Say("Progress " + PlayerPrefs.GetInt("Progress", 0));

        Engine.PressKey(KeyCode.Escape);
        Scenes.Run(Scenes.FRAME);
        Say("Esc: pause panel " + Engine.Find("PausePanel").activeSelf + ", time scale " + Time.timeScale + ", music playing " + music.isPlaying);
        Engine.PressKey(KeyCode.Escape);
        Scenes.Run(Scenes.FRAME);
        Say("Esc: pause panel " + Engine.Find("PausePanel").activeSelf + ", time scale " + Time.timeScale + ", music playing " + music.isPlaying);

        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().ButtonClickAction(3);
        Scenes.Run(1.1f);
        Say("music " + music.clip.name);

        Engine.Find("MenuManager").GetComponent<MenuManager>().Quit();
        // Application.Quit only sets Engine.QuitRequested, so frames are stepped until some script
        // calls it.
        while (!Engine.QuitRequested)
            Scenes.Step(Scenes.FRAME);
        Say("Quit");
    }

    static string Show(Vector2 v) => "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ")";

    static void Say(string change) => Console.WriteLine(SceneManager.GetActiveScene().name + ": " + change);
}
