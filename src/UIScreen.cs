/*
 * Shows or hides a screen by toggling its GameObject; IsShowing reads activeSelf, so inactive
 * parents are ignored.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual bool IsShowing()
    {
        return gameObject.activeSelf;
    }
}
