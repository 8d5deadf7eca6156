/*
 * ShowDialog stores the callback, resolves the title, body and button labels, rebuilds the button
 * set and shows the dialog; OnPressed hides it and runs the callback at most once. Each text goes
 * through the string table only when its part's flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message with buttons. Pressing a button hides it and hands the button to the callback.
/// </summary>
public class UIDialog : UIScreen
{
    public enum ButtonPressed
    {
        YES,
        NO,
        CANCEL,
        OK,
        CLOSE,
    }

    /// <summary>
    /// Which of the given texts are string table keys to localise; the others are shown as they are.
    /// </summary>
    [Flags]
    public enum LocaliseFlags
    {
        NONE = 0,
        TITLE = 1,
        BODY = 2,
        BUTTONS = 4,
        ALL = TITLE | BODY | BUTTONS,
    }

    private const string OK_KEY = "GAME/OK";

    private Action<ButtonPressed> m_callback;

    public string Title { get; private set; }
    public string Body { get; private set; }
    public Sprite Sprite { get; private set; }
    public Dictionary<ButtonPressed, string> Buttons { get; private set; } = new Dictionary<ButtonPressed, string>();

    public void ShowDialog(string title, string body, Action<ButtonPressed> callback, string yesKey, string noKey, string cancelKey,
        LocaliseFlags localise, bool showCloseButton, Sprite sprite)
    {
        m_callback = callback;
        Title = Localise(title, localise, LocaliseFlags.TITLE);
        Body = Localise(body, localise, LocaliseFlags.BODY);
        Sprite = sprite;
        // A fresh dictionary each time, so an earlier dialog's buttons never linger; a null key
        // adds no button.
        Buttons = new Dictionary<ButtonPressed, string>();
        AddButton(ButtonPressed.YES, yesKey, localise);
        AddButton(ButtonPressed.NO, noKey, localise);
        AddButton(ButtonPressed.CANCEL, cancelKey, localise);
        Show();
    }

    public void ShowDialogOk(string title, string body, Action<ButtonPressed> callback, LocaliseFlags localise, Sprite sprite)
    {
        ShowDialog(title, body, callback, null, null, null, localise, false, sprite);
        // Added after Show, so OK joins Buttons while the dialog already shows; without BUTTONS
        // set the label stays GAME/OK.
        AddButton(ButtonPressed.OK, OK_KEY, localise);
    }

    public void OnPressed(ButtonPressed button)
    {
        Hide();
        // Clearing first means a second press runs nothing, while a callback that opens a new
        // dialog keeps that dialog's callback.
        Action<ButtonPressed> callback = m_callback;
        m_callback = null;
        if (callback != null)
        {
            callback(button);
        }
    }

    private void AddButton(ButtonPressed button, string key, LocaliseFlags localise)
    {
        if (key != null)
        {
            Buttons[button] = Localise(key, localise, LocaliseFlags.BUTTONS);
        }
    }

    private static string Localise(string text, LocaliseFlags localise, LocaliseFlags part)
    {
        // With BODY alone, the title stays as given and only the body is localised.
        return (localise & part) != 0 ? StringTable.Localise(text) : text;
    }
}
