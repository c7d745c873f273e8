using System.Linq;
using UnityEngine;

// Loads a scene as the example builds it, with no stored values, and runs its first frame.
static class Play
{
    public static void Load(int scene)
    {
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Host.SetScreen(1080, 1920);
        Host.Load(scene);
        Host.Step();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static GameObject Named(string name) => Host.Objects.First(o => o.name == name);

    // A tap in a frame of its own: time runs from the next frame.
    public static void Tap()
    {
        Host.Tap();
        Host.Step();
    }

    public static void Swipe(float x, float y, int frames)
    {
        Host.Swipe(new Vector2(x, y));
        Host.Step(frames);
    }
}
