/*
 * Drives the story pages reached through Loading and checks where the story leads afterwards.
 * OpenStory saves the highest level reached, registers the scenes, goes through Loading and checks
 * that page 1 shows. Page returns the shown page and fails if more than one page is active. A
 * saved level of 2 leads to Map; 0 leads to level 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryTests : GameTest
{
    StoryManager m_story;
    Button m_skip;

    /// <summary>
    /// Comes to the story from Loading, as the home page's Play does, with the saved max level.
    /// </summary>
    void OpenStory(int savedLevel)
    {
        GameData.Instance.setMaxAvailableId(savedLevel);
        Host.AddScene("Map", () => { });
        Host.AddScene(GameConfigs.LEVEL1_SCENE, () => { });
        Host.AddScene("StoryPage", () =>
        {
            m_story = Build.Filled<StoryManager>("StoryManager");
            m_skip = m_story.skip.AddComponent<Button>();
            m_skip.onClick.AddListener(m_story.ClickSkip);
        });
        LoadingManager.SCENE_NAME = "StoryPage";
        Build.Scene("Loading", () => Build.Add<LoadingManager>("LoadingManager"));
        Host.Run(4.1f);
        Assert.Equal(1, Page());
    }

    int Page()
    {
        Animator[] pages = { m_story.story1_anim, m_story.story2_anim, m_story.story3_anim };
        int shown = System.Array.FindIndex(pages, a => a.gameObject.activeSelf);
        // The first and last active pages must match, so exactly one page is shown.
        Assert.Equal(shown, System.Array.FindLastIndex(pages, a => a.gameObject.activeSelf));
        return shown + 1;
    }

    [Fact]
    public void PagesTurnByTimerThenAReturningPlayerGoesToTheMap()
    {
        OpenStory(2);
        // Page 1 turns between 15.7 s and 16.2 s, page 2 after about 10 s more, and page 3 leaves
        // for Loading between 13.5 s and 15 s in.
        Host.Run(15.7f);
        Assert.Equal(1, Page());
        Host.Run(0.5f);
        Assert.Equal(2, Page());
        Host.Run(9.5f);
        Assert.Equal(2, Page());
        Host.Run(0.5f);
        Assert.Equal(3, Page());
        Host.Run(13.5f);
        Assert.Equal("StoryPage", SceneManager.GetActiveScene().name);
        Host.Run(1.5f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Host.Run(4.1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Skip shows 8 s into the first page and 5 s into the others; a skipped page's timer turns no page.
    /// </summary>
    [Fact]
    public void SkipTurnsEachPageThenANewPlayerGoesToLevelOne()
    {
        OpenStory(0);
        // Skip is not clickable at 7.8 s and is clickable at 8.2 s; on page 2 it is still not
        // clickable 4.8 s in.
        Host.Run(7.8f);
        Assert.False(Host.Click(m_skip));
        Host.Run(0.4f);
        Assert.True(Host.Click(m_skip));
        Host.Run(4.8f);
        Assert.False(Host.Click(m_skip));
        Host.Run(3.2f);
        Assert.Equal(2, Page());
        Assert.True(Host.Click(m_skip));
        Host.Run(5.2f);
        Assert.Equal(3, Page());
        Assert.True(Host.Click(m_skip));
        Host.Run(5.5f);
        Assert.Equal(GameConfigs.LEVEL1_SCENE, SceneManager.GetActiveScene().name);
    }
}
