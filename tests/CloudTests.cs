/*
 * Tests the static Cloud store after StartGame. OnInit is expected to report true during start.
 * Values written with SetData come back as text through the OnRecievedData event when RequestData
 * is called, and an empty or never-set key comes back as null. When s_debugLog is on, each call is
 * written to the console. Handlers and the debug flag are static, so each test undoes them before
 * it ends.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class CloudTests : GameTest
{
    readonly List<string> m_received = new List<string>();

    void OnReceived(string key, string value)
    {
        // Null is written as "null" so a missing value shows up in the recorded list.
        m_received.Add(key + "=" + (value ?? "null"));
    }

    [Fact]
    public void StartRaisesOnInit()
    {
        bool? initialised = null;
        Action<bool> onInit = result => initialised = result;
        // Subscribed before StartGame because start raises the event; the bool? stays null if it
        // never fires, which the assert tells apart from false.
        Cloud.OnInit += onInit;
        StartGame();
        Cloud.OnInit -= onInit;

        Assert.True(initialised);
    }

    [Fact]
    public void SetValuesAreReadBackAsTextAndAnEmptyOrUnsetKeyAsNull()
    {
        StartGame();
        Cloud.OnRecievedData += OnReceived;
        Cloud.SetData("name", "text");
        // A float comes back as text, 2.5f giving "2.5"; an empty string reads back as null, the
        // same as a key never set.
        Cloud.SetData("score", 2.5f);
        Cloud.SetData("empty", "");
        Cloud.RequestData("name");
        Cloud.RequestData("score");
        Cloud.RequestData("empty");
        Cloud.RequestData("never");
        Cloud.OnRecievedData -= OnReceived;

        Assert.Equal(new[] { "name=text", "score=2.5", "empty=null", "never=null" }, m_received);
    }

    [Fact]
    public void DebugLogWritesEachCall()
    {
        StartGame();
        // Each set and request prints a line; a found value prints as "key:value" and a missing
        // one as "key null".
        Cloud.s_debugLog = true;
        string log = Capture(() =>
        {
            Cloud.SetData("name", "text");
            Cloud.RequestData("name");
            Cloud.RequestData("never");
        });
        Cloud.s_debugLog = false;

        Assert.Equal(new[] { "Cloud Set name : text", "Cloud Request name", "name:text", "Cloud Request never", "never null" },
            log.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
    }
}
