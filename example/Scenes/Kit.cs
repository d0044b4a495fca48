using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// What the scenes are built from: objects with a name, parent and position, sprites, colliders.
/// A scene is built while EngineHost.Loading holds Awake back, as a Unity scene sets every inspector
/// value before its objects wake.
/// </summary>
public static partial class Scenes {
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0) {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0) {
        return Obj(name, parent != null ? parent.transform : null, x, y);
    }

    /// <summary>An object with a blank sprite.</summary>
    static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0) {
        GameObject go = Obj(name, parent != null ? parent.transform : null, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>An object with a blank sprite and a box collider, so the mouse can reach it.</summary>
    static GameObject Button(string name, GameObject parent = null, float x = 0, float y = 0, float w = 1, float h = 1) {
        GameObject go = Sprite(name, parent, x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return go;
    }

    /// <summary>An inactive object holding templates and prefabs: what is cloned from it is active.</summary>
    static GameObject Templates(string name = "Templates") {
        GameObject go = Obj(name, (Transform)null, 100, 100);
        go.SetActive(false);
        return go;
    }

    /// <summary>A LifeHUD with a sprite a life.</summary>
    static LifeHUD Lives(int count, GameObject parent, float x, float y) {
        GameObject lives = Obj("Lives", parent, x, y);
        for (int i = 0; i < count; i++)
            Sprite("Life " + (i + 1), lives, i * 0.6f, 0);
        return lives.AddComponent<LifeHUD>();
    }

    /// <summary>A particle effect that plays for the given seconds.</summary>
    static GameObject Effect(string name, GameObject parent, float seconds) {
        GameObject go = Obj(name, parent);
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        main.duration = seconds;
        return go;
    }

    /// <summary>A number of one or two places (Tens, Units), each a sequence of the digits 0-9.</summary>
    static ObjectSequenceNumberDisplay Number(string name, GameObject parent, float x, float y, int places) {
        GameObject go = Obj(name, parent, x, y);
        ObjectSequenceNumberDisplay display = go.AddComponent<ObjectSequenceNumberDisplay>();
        display.numbers = new ObjectSequence[places];
        for (int i = 0; i < places; i++) {
            GameObject place = Obj(i < places - 1 ? "Tens" : "Units", go, i * 0.25f, 0);
            for (int d = 0; d <= 9; d++)
                Sprite(d.ToString(), place);
            display.numbers[i] = place.AddComponent<ObjectSequence>();
        }
        return display;
    }

    static Camera MainCamera() {
        GameObject go = Obj("Main Camera", (Transform)null, 0, 0);
        go.transform.position = new Vector3(0, 0, -10);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    /// <summary>A silent clip half a second long.</summary>
    static AudioClip Clip(string name) {
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }
}
