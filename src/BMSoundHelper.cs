using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: sound effects while EnableSFX is on, and one looped sound, the
/// background music, while EnableBGM is on. Both switches are kept in PlayerPrefs.
/// </summary>
public static class BMSoundHelper
{
    private static AudioSource bgm;
    private static AudioSource sfx;

    public static bool EnableBGM
    {
        get { return PlayerPrefs.GetInt("EnableBGM", 1) == 1; }
        set { PlayerPrefs.SetInt("EnableBGM", value ? 1 : 0); }
    }

    public static bool EnableSFX
    {
        get { return PlayerPrefs.GetInt("EnableSFX", 1) == 1; }
        set { PlayerPrefs.SetInt("EnableSFX", value ? 1 : 0); }
    }

    /// <summary>A looped sound replaces the background music; any other is a sound effect.</summary>
    public static void Play(string name, bool loop = false, float volume = 1f)
    {
        if (loop ? !EnableBGM : !EnableSFX)
        {
            return;
        }
        if (bgm == null)
        {
            GameObject go = new GameObject("BMSoundHelper");
            Object.DontDestroyOnLoad(go);
            bgm = go.AddComponent<AudioSource>();
            sfx = go.AddComponent<AudioSource>();
        }
        if (loop)
        {
            HOTween.Kill("BGMFade");
        }
        AudioSource source = loop ? bgm : sfx;
        source.clip = new AudioClip { name = name };
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    /// <summary>Stops the background music, fading it out over time seconds when fade is set.</summary>
    public static void StopBGM(int channel, bool fade, float time)
    {
        if (bgm == null)
        {
            return;
        }
        AudioSource source = bgm;
        if (fade)
        {
            Sequence sequence = new Sequence(new SequenceParms().Id("BGMFade").OnComplete(source.Stop));
            sequence.Insert(0f, HOTween.To(source, time, new TweenParms().Prop("volume", 0f)));
            sequence.Play();
        }
        else
        {
            source.Stop();
        }
    }
}
