using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float FRAME = 1f / 60f;

    public static void Main()
    {
        Scenes.Register();
        Engine.Boot("MenuFromStart");
        Run(0.5f);
        AudioSource music = GameObject.FindGameObjectWithTag("MusicController").GetComponent<AudioSource>();
        Say("music " + music.clip.name + " at volume " + music.volume.ToString("0.00"));

        Engine.Find("MenuManager").GetComponent<MenuManager>().Play();
        Say("Play: fade-out shown " + Engine.Find("FadeOut").activeSelf);
        Run(1.1f);
        Say("music " + music.clip.name + ", Progress " + PlayerPrefs.GetInt("Progress", 0));

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Engine.HoldAxis("Horizontal", 1f);
        Run(0.5f);
        Say("run right: velocity " + Show(body.velocity) + ", at x " + player.transform.position.x.ToString("0.00"));

        Engine.Find("Feet").SendMessage("OnTriggerStay2D", Engine.Find("Ground").GetComponent<Collider2D>());
        Engine.PressKey(KeyCode.Space);
        Run(FRAME);
        Engine.HoldAxis("Horizontal", 0f);
        Say("jump: velocity " + Show(body.velocity));

        player.SendMessage("OnCollisionEnter2D", new Collision2D(Engine.Find("Star").GetComponent<Collider2D>()));
        Say("star taken");
        Run(1.1f);
        Say("Progress " + PlayerPrefs.GetInt("Progress", 0));

        Engine.PressKey(KeyCode.Escape);
        Run(FRAME);
        Say("Esc: pause panel " + Engine.Find("PausePanel").activeSelf + ", time scale " + Time.timeScale + ", music playing " + music.isPlaying);
        Engine.PressKey(KeyCode.Escape);
        Run(FRAME);
        Say("Esc: pause panel " + Engine.Find("PausePanel").activeSelf + ", time scale " + Time.timeScale + ", music playing " + music.isPlaying);

        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().ButtonClickAction(3);
        Run(1.1f);
        Say("music " + music.clip.name);

        Engine.Find("MenuManager").GetComponent<MenuManager>().Quit();
        while (!Engine.QuitRequested)
            Scenes.Step(FRAME);
        Say("Quit");
    }

    static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += FRAME)
            Scenes.Step(FRAME);
    }

    static string Show(Vector2 v) => "(" + v.x.ToString("0.00") + ", " + v.y.ToString("0.00") + ")";

    static void Say(string change) => Console.WriteLine(SceneManager.GetActiveScene().name + ": " + change);
}
