using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's screens, created hidden as the scene would hold them.
/// </summary>
public class UIManager
{
    public UIDialog Dialog { get; private set; }
    public UIInGame InGame { get; private set; }
    public UIScreen Options { get; private set; }
    public UILanguageSelect LanguageSelect { get; private set; }
    public UIInGameChallenge InGameChallenge { get; private set; }

    public UIManager()
    {
        Dialog = CreateScreen<UIDialog>("Dialog");
        InGame = CreateScreen<UIInGame>("InGame");
        Options = CreateScreen<UIScreen>("Options");
        LanguageSelect = CreateScreen<UILanguageSelect>("LanguageSelect");
        InGameChallenge = CreateScreen<UIInGameChallenge>("InGameChallenge");
        UIScore score = new GameObject("Score", typeof(Text)).AddComponent<UIScore>();
        score.transform.SetParent(InGameChallenge.transform);
        Engine.SetSerialized(InGameChallenge, "m_score", score);
    }

    public void SwitchScreen(UIScreen from, UIScreen to)
    {
        from.Hide();
        to.Show();
    }

    private static T CreateScreen<T>(string name) where T : UIScreen
    {
        GameObject screen = new GameObject(name);
        screen.SetActive(false);
        return screen.AddComponent<T>();
    }
}
