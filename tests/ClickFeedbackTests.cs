using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds a Map scene with a store button using ButtonScale, a level button using LevelButton and
/// two AutoDestroy effects, then checks the feedback: clicked buttons move away from unit scale,
/// play their sounds and settle back within about half a second, and both effects destroy
/// themselves.
/// </summary>
public class ClickFeedbackTests : GameTest
{
    [Fact]
    public void ButtonsShakeWithTheirSoundAndEffectsDestroyThemselves()
    {
        Button store = null;
        Button level = null;
        AutoDestroy shine = null;
        AutoDestroy stars = null;
        Build.Scene("Map", () =>
        {
            Transform canvas = Build.Canvas().transform;
            store = Build.Add<Button>("store", canvas);
            store.onClick.AddListener(store.gameObject.AddComponent<ButtonScale>().Click);
            level = Build.Add<Button>("level1", canvas);
            level.onClick.AddListener(level.gameObject.AddComponent<LevelButton>().Click);
            shine = Build.Add<AutoDestroy>("shine", canvas);
            shine.delay = 1;
            stars = Build.Add<AutoDestroy>("stars", canvas);
            stars.delay = 1;
            // Stars carries a two-second particle system: by 1.2 s shine is gone and these
            // particles have stopped, but the stars object lasts until between 2.0 and 2.2 s.
            ParticleSystem ps = stars.gameObject.AddComponent<ParticleSystem>();
            ps.duration = 2;
            ps.Play();
        });
        Host.Step(0.1f);
        Assert.True(Host.Click(store));
        Assert.True(Host.Click(level));
        Host.Step(0.1f);
        Assert.NotEqual(Vector3.one, store.transform.localScale);
        Assert.NotEqual(Vector3.one, level.transform.localScale);
        string[] sounds = AudioManager.Instance.GetComponents<AudioSource>().Select(s => s.clip.name).ToArray();
        Assert.Contains(SoundConfigs.Sound_Button, sounds);
        Assert.Contains("Sound/Common/levelbutton", sounds);
        Host.Run(0.5f);
        Assert.Equal(Vector3.one, store.transform.localScale);
        Assert.Equal(Vector3.one, level.transform.localScale);

        Host.Run(0.3f);
        Assert.True(shine && stars.GetComponent<ParticleSystem>().isPlaying);
        Host.Run(0.2f);
        // == null uses Unity's overloaded equality, which is true for a destroyed object.
        Assert.True(shine == null);
        Assert.False(stars.GetComponent<ParticleSystem>().isPlaying);
        Host.Run(0.8f);
        Assert.True(stars);
        Host.Run(0.2f);
        Assert.True(stars == null);
    }
}
