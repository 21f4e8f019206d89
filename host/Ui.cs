using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects a scene is made of, as the Unity editor would hold them: named objects under a
/// parent, texts, images and buttons. A button's label is a child of the same name.
/// </summary>
static class Ui
{
    public static readonly Color selected = new Color(1f, 0.85f, 0f);
    public static readonly Color unselected = Color.white;

    public static GameObject obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject at(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static TextMeshProUGUI text(string name, Transform parent, string content, bool active = true)
    {
        var t = obj(name, parent, active).AddComponent<TextMeshProUGUI>();
        t.text = content;
        return t;
    }

    public static Image image(string name, Transform parent, bool active = true) => obj(name, parent, active).AddComponent<Image>();

    /// <summary>
    /// A button whose label is a child text.
    /// </summary>
    public static Button button(string name, Transform parent, string label, bool active = true)
    {
        Button b = obj(name, parent, active).AddComponent<Button>();
        text(name, b.transform, label);
        return b;
    }

    /// <summary>
    /// A button that carries its text on its own object.
    /// </summary>
    public static Button textButton(string name, Transform parent, string content)
    {
        Button b = obj(name, parent).AddComponent<Button>();
        b.gameObject.AddComponent<TextMeshProUGUI>().text = content;
        return b;
    }

    /// <summary>
    /// The main camera, orthographic with the play area's half height of 10.
    /// </summary>
    public static GameObject camera(Transform parent = null)
    {
        GameObject go = obj("Main Camera", parent);
        go.tag = "MainCamera";
        go.AddComponent<Camera>().orthographicSize = 10;
        return go;
    }

    /// <summary>
    /// The drifting star field and the scene's music player; each scene has its own.
    /// </summary>
    public static void backdropAndMusic()
    {
        var background = obj("Background");
        background.AddComponent<SpriteRenderer>().sprite = GameData.sprite("Stars");
        var scroller = background.AddComponent<BackgroundScroller>();
        scroller.horSpeed = 0.3f;
        scroller.vertSpeed = 0.2f;

        var music = obj("MusicPlayer");
        music.tag = "MusicManager";
        var musicPlayer = music.AddComponent<MusicPlayerManager>();
        musicPlayer.audioSource = music.AddComponent<AudioSource>();
        musicPlayer.songs = new List<AudioClip>(GameData.songs);
    }

    public static TextMeshProUGUI label(Button b) => b.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

    /// <summary>
    /// Something the mouse can click through OnMouseDown, as a collider makes it in Unity.
    /// </summary>
    public static T clickable<T>(string name, Transform parent) where T : MonoBehaviour, new()
    {
        GameObject go = obj(name, parent);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }
}
