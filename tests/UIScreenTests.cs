/*
 * Checks that a screen's showing state follows its own active flag rather than its parent's. It
 * also checks that the width-dependence widget scales its rect with screen width during play and,
 * outside play, records its starting rect or keeps the ratio while changing the rect's hide flags.
 */
using UnityEngine;
using Xunit;

public class UIScreenTests : GameTest
{
    [Fact]
    public void ShowAndHideFollowTheObjectsOwnActiveState()
    {
        StartGame();
        GameObject parent = new GameObject("Parent");
        UIScreen screen = new GameObject("Screen").AddComponent<UIScreen>();
        screen.transform.SetParent(parent.transform);

        screen.Hide();
        Assert.False(screen.IsShowing());
        parent.SetActive(false);
        screen.Show();
        Assert.True(screen.IsShowing());
        // Show marks the screen as showing even while its inactive parent keeps it out of the
        // hierarchy.
        Assert.False(screen.gameObject.activeInHierarchy);
    }

    static UIWidthDependence CreateWidget(bool onlyOnStart)
    {
        UIWidthDependence widget = Create<UIWidthDependence>("Widget", ("CaclulcateOnlyOntStart", onlyOnStart));
        // The rect is recorded against a 1920-wide screen, so every later size is scaled by the
        // current width divided by 1920.
        widget.InitialScreen = new Rect(0, 0, 1920, 1080);
        widget.InitialRect = new Rect(96, 60, 480, 120);
        widget.gameObject.SetActive(true);
        return widget;
    }

    [Fact]
    public void WidthDependenceScalesWithTheScreenWidthInPlay()
    {
        Screen.width = 1280;
        UIWidthDependence widget = CreateWidget(false);
        UIWidthDependence fixedWidget = CreateWidget(true);
        // 1280 / 1920 = 2/3, so 480×120 becomes 320×80 and (96, 60) becomes (64, 40).
        Assert.Equal(new Vector2(320, 80).ToString(), widget.rect.sizeDelta.ToString());
        Assert.Equal(new Vector2(64, 40).ToString(), widget.rect.anchoredPosition.ToString());

        Screen.width = 960;
        Engine.Frame();
        Assert.Equal(new Vector2(240, 60).ToString(), widget.rect.sizeDelta.ToString());
        // At 960 the scale is 0.5, giving 240×60; the widget flagged for start only keeps the size
        // it computed when it started.
        Assert.Equal(new Vector2(320, 80).ToString(), fixedWidget.rect.sizeDelta.ToString());
    }

    [Fact]
    public void WidthDependenceOutOfPlayRecordsOrKeepsTheRatio()
    {
        Application.isPlaying = false;
        Screen.width = 1280;
        Screen.height = 720;
        UIWidthDependence widget = Create<UIWidthDependence>("Widget");
        widget.gameObject.SetActive(true);
        widget.rect.anchoredPosition = new Vector2(10, 20);
        widget.rect.sizeDelta = new Vector2(300, 100);
        Engine.Frame();
        // Outside play the widget copies the current rect and screen as its starting values.
        Assert.Equal(new Rect(10, 20, 300, 100), widget.InitialRect);
        Assert.Equal(new Rect(0, 0, 1280, 720), widget.InitialScreen);
        Assert.Equal(HideFlags.None, widget.rect.hideFlags);

        widget.KeepRatioInEdiotr = true;
        Screen.width = 640;
        Engine.Frame();
        // 640 is half of the recorded 1280, so 300×100 halves to 150×50, and the rect is flagged
        // so the scaled size is not saved.
        Assert.Equal(new Vector2(150, 50).ToString(), widget.rect.sizeDelta.ToString());
        Assert.Equal(HideFlags.DontSave, widget.rect.hideFlags);

        Object.Destroy(widget.gameObject);
        // Destroying the widget clears the DontSave flag again.
        Assert.Equal(HideFlags.None, widget.rect.hideFlags);
    }
}
