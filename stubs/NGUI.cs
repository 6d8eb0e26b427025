// A small replacement for the NGUI widgets and helpers that the scripts call, written from their
// callers: components that hold a widget's state and draw nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";

    public override string ToString() => $"UILabel \"{text}\"";
}

public class UISprite : MonoBehaviour
{
    public enum Type { Simple, Tiled }

    public string spriteName;

    public virtual Type type { get; set; }

    public override string ToString() => $"{GetType().Name} {spriteName} ({type})";
}

public class UISlicedSprite : UISprite { }

public class UIImageButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite;

    public override string ToString() => $"UIImageButton {normalSprite}/{hoverSprite}/{pressedSprite}";
}

public static class NGUITools
{
    /// Plays the clip through an AudioSource on the main camera.
    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
        var listener = Camera.main.gameObject;
        var source = listener.GetComponent<AudioSource>() ?? listener.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
    }

    public static void SetActive(GameObject go, bool state) => go.SetActiveRecursively(state);
}
