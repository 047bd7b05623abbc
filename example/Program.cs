using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the way from the launch screen to the opening story. It builds
/// the objects of each scene the game loads and the prefabs it instantiates, runs frames, and clicks Play
/// once the home page has wired its menu. The engine prints each scene change, the game its log lines.
/// </summary>
public static class Program
{
    static HomePage s_home;

    public static int Main()
    {
        Host.AddScene("Launch", () => Add<LauchManager>("LauchManager", null).anim = Node("anim", null).transform);
        Host.AddScene("Loading", () => Add<LoadingManager>("LoadingManager", null));
        Host.AddScene("HomePage", BuildHome);
        Host.AddScene("StoryPage", BuildStory);
        Host.AddResource("ELVOTEC4008/Prefab/AdBlocker", Add<AdBlocker>("AdBlocker", null).gameObject);

        SceneManager.LoadScene("Launch");
        if (!RunUntil(MenuWired))
        {
            return 1;
        }
        Console.WriteLine("Click: Play");
        Host.Click(s_home.playBtn);
        if (!RunUntil(() => SceneManager.GetActiveScene().name == "StoryPage"))
        {
            return 1;
        }
        Host.Step(Host.FrameSeconds);
        return 0;
    }

    /// <summary>
    /// HomePage wires its menu as the logo's "show" animation ends and "stand_by" begins.
    /// </summary>
    static bool MenuWired()
    {
        Spine.TrackEntry logo = s_home ? s_home.logo.AnimationState.GetCurrent(0) : null;
        return logo != null && logo.AnimationName == "stand_by";
    }

    /// <summary>
    /// Runs frames until done holds, for at most a minute of game time.
    /// </summary>
    static bool RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 60 * 30; frame++)
        {
            if (done())
            {
                return true;
            }
            Host.Step(Host.FrameSeconds);
        }
        Console.WriteLine("Stopped: the game did not get there.");
        return false;
    }

    static void BuildHome()
    {
        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<Canvas>();
        HomePageManager manager = Add<HomePageManager>("HomePageManager", null);
        manager.bg = Add<SpriteRenderer>("bg", manager.transform);
        manager.path = "ELVOTEC4008/Bg/home_bg.png";
        s_home = Add<HomePage>("HomePage", canvas.transform);
        Transform t = s_home.transform;
        s_home.logo = Add<SkeletonGraphic>("logo", t);
        s_home.playBtn = Add<Button>("playBtn", t);
        Node("icon", s_home.playBtn.transform);
        s_home.logoBtn = Add<Button>("logoBtn", t);
        s_home.privacyBtn = Add<Button>("privacyBtn", t);
        s_home.rateUs = Add<Button>("rateUs", t);
        s_home.store = Add<Button>("store", t);
        s_home.reset = Add<Button>("reset", t);
        s_home.moreGame = Add<MoreGameButton>("moreGame", t);
    }

    static void BuildStory()
    {
        Transform canvas = Node("Canvas", null).transform;
        StoryManager story = Add<StoryManager>("StoryManager", null);
        story.story1_anim = Add<Animator>("story1", null);
        story.story2_anim = Add<Animator>("story2", null);
        story.story3_anim = Add<Animator>("story3", null);
        story.story1_bg = Add<SpriteRenderer>("story1_bg", null);
        story.story1_bg2 = Add<SpriteRenderer>("story1_bg2", null);
        story.story2_bg = Add<SpriteRenderer>("story2_bg", null);
        story.story3_bg = Add<SpriteRenderer>("story3_bg", null);
        story.text = Add<Text>("text", canvas);
        story.skip = Add<Button>("skip", canvas).gameObject;
    }

    static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }
}
