using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected const float FRAME = Scenes.FRAME;

    static Play()
    {
        Scenes.Register();
    }

    protected Play()
    {
        PlayerPrefs.DeleteAll();
    }

    protected static void Run(float seconds) => Scenes.Run(seconds);

    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    protected static AudioSource Music => GameObject.FindGameObjectWithTag("MusicController").GetComponent<AudioSource>();

    protected static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    protected static void Touch(string name, string message, string other)
    {
        Collider2D collider = Get<Collider2D>(other);
        Engine.Find(name).SendMessage(message, message.Contains("Collision") ? new Collision2D(collider) : collider);
    }

    protected static void Boot()
    {
        Engine.Boot("MenuFromStart");
        Run(FRAME);
    }

    protected static void Level(int level)
    {
        PlayerPrefs.SetInt("Progress", level);
        Boot();
        Get<MenuManager>("MenuManager").Play();
        Run(1f + FRAME);
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
