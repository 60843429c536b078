using UnityEngine;

/// <summary>
/// The player's sound settings, kept in PlayerPrefs: sound effects and music are on unless the
/// player turned them off.
/// </summary>
public class AudioSettingsManager
{
    static readonly AudioSettingsManager instance = new AudioSettingsManager();

    public static AudioSettingsManager Instance { get { return instance; } }

    public bool SfxStatus { get { return PlayerPrefs.GetInt("SfxStatus", 1) == 1; } }

    public bool BgmStatus { get { return PlayerPrefs.GetInt("BgmStatus", 1) == 1; } }
}
