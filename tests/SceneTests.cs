using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The scene built in code, run by the frame loop and the start's commands.</summary>
public class SceneTests
{
    static bool Open<T>() where T : AbstractWidget
    {
        T widget = Object.FindObjectOfType<T>();
        // A scale of exactly 1 shows that any opening animation has ended; a widget that is still
        // scaling does not count as open.
        return widget != null && widget.transform.localScale.y == 1;
    }

    [Fact]
    public void MainMenuOpensTheMainWidgetAndTabsSwapThePanels()
    {
        TestScene.Start();
        string shown = Program.Show();
        foreach (string label in new[] { "MainWidget/dpsValLabel", "MainWidget/dptValLabel", "MainWidget/overallDpsLabel", "HUD/goldLabel", "HUD/waveLabel", "HUD/enemyHpLabel" })
        {
            Assert.Contains(label, shown);
        }
        Assert.True(Open<MainMenuWidget>() && Open<MainWidget>());

        // After the 2 s wait the swap is over and the old panel can no longer be found.
        TestScene.Do("click MainMenuWidget ChangeLocalState SKILL", "wait 2");
        Assert.True(Open<SkillWidget>());
        Assert.Null(Object.FindObjectOfType<MainWidget>());

        TestScene.Do("click MainMenuWidget ChangeLocalState MAIN", "wait 2");
        Assert.True(Open<MainWidget>());
        Assert.Null(Object.FindObjectOfType<SkillWidget>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AKeyPopsTheBottomCrystalToTheTop()
    {
        TestScene.Start();
        Crystal bottom = null;
        float top = float.MinValue;
        // Engine.Tree walks the crystal line's object and everything below it, which here finds
        // the lowest and the highest crystal.
        foreach (GameObject go in Engine.Tree(Object.FindObjectOfType<CrystalLine>().gameObject))
        {
            Crystal crystal = go.GetComponent<Crystal>();
            if (crystal != null)
            {
                bottom = bottom == null || crystal.transform.localPosition.y < bottom.transform.localPosition.y ? crystal : bottom;
                top = System.Math.Max(top, crystal.transform.localPosition.y);
            }
        }
        TestScene.Do("key");
        // One key moves the lowest crystal to 0.65 above the highest one.
        Assert.Equal(top + 0.65f, bottom.transform.localPosition.y, 4);
        TestScene.Do("wait 1"); // no key: nothing moves
        Assert.Equal(top + 0.65f, bottom.transform.localPosition.y, 4);
    }

    [Fact]
    public void BackgroundTextureScrollsWithTime()
    {
        TestScene.Start();
        ScrollTextureOffset scroll = Object.FindObjectOfType<ScrollTextureOffset>();
        float before = scroll.targetRenderer.material.GetTextureOffset("_MainTex").x;
        TestScene.Do("wait 2");
        // The offset falls by scrollSpeed each second: after 2 s it is before − 2 × scrollSpeed,
        // checked to 2 decimals.
        Assert.Equal(before - 2 * scroll.scrollSpeed, scroll.targetRenderer.material.GetTextureOffset("_MainTex").x, 2);
    }

    [Fact]
    public void UiCameraRectFollowsItsMarkers()
    {
        TestScene.Start();
        UIViewport viewport = Object.FindObjectOfType<UIViewport>();
        // The main camera (orthographic size 5, 720x1280) sees x in +-2.8125 and y in +-5.
        viewport.topLeft.position = new Vector3(-1.40625f, 2.5f, 0);
        viewport.bottomRight.position = new Vector3(1.40625f, -2.5f, 0);
        TestScene.Do("wait 0.1");
        Camera camera = viewport.GetComponent<Camera>();
        // x: (−1.40625 + 2.8125) / 5.625 = 0.25; y: (−2.5 + 5) / 10 = 0.25; the width 2.8125 /
        // 5.625 and the height 5 / 10 both give 0.5.
        Assert.Equal(0.25f, camera.rect.x, 4);
        Assert.Equal(0.25f, camera.rect.y, 4);
        Assert.Equal(0.5f, camera.rect.width, 4);
        Assert.Equal(0.5f, camera.rect.height, 4);
        Assert.Equal(0.5f * viewport.fullSize, camera.orthographicSize, 4);
    }
}
