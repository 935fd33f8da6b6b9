using UnityEngine;

/// <summary>
/// Start of the Main scene: restores the saved statics that nothing else restores, plays the
/// opening fight on the first run only, and saves everything when the app pauses or quits.
/// </summary>
public class Main : MonoBehaviour
{
    public static Main instance;

    // The OpenAni object, inactive in the scene until a first run starts it.
    public GameObject openAni;

    /// <summary>
    /// True once the opening has hidden its fight background, or when it never started; the
    /// background music waits for it.
    /// </summary>
    public bool openAniPlayed
    {
        get { return !openAni.activeSelf || !OpenAni.instance.fightBg.activeSelf; }
    }

    void Awake()
    {
        instance = this;
        // Factory restores itself, including IsFirstRun, in its own Awake before this one.
        Stat.Restore();
        Toy.Restore();
        WeiXin.Restore();
        StoreUI.Restore();
        LastFuck.Restore();
        if (Factory.IsFirstRun == 1)
            openAni.SetActive(true);
    }

    /// <summary>
    /// Factory.Save goes last because it writes PlayerPrefs to disk.
    /// </summary>
    public void Save()
    {
        Stat.Save();
        Toy.Save();
        WeiXin.Save();
        StoreUI.Save();
        LastFuck.Save();
        Factory.Save();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
