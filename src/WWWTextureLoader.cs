/*
 * Downloads an image on its own GameObject from Create and reports it through OnLoad, passing null
 * if the request reports an error.
 */
using System;
using System.Collections;
using UnityEngine;

public class WWWTextureLoader : MonoBehaviour {
    public event Action<Texture2D> OnLoad = (Texture2D a) => { };

    private string _url;
    public static WWWTextureLoader Create() {
        GameObject go = new GameObject("WWWTextureLoader");
        return go.AddComponent<WWWTextureLoader>();
    }

    public void LoadTexture(string url) {
        _url = url;
        StartCoroutine(LoadCoroutin());
    }

    IEnumerator LoadCoroutin() {
        WWW www = new WWW(_url);
        yield return www;
        if (www.error == null) {
            OnLoad(www.texture);
        } else {
            OnLoad(null);
        }
        // Runs after OnLoad, so subscribers get the texture before the request is disposed.
        www.Dispose();
    }
}
