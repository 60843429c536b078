/*
 * Inspector helpers that write one level's state into the level profile. Unlocking or completing
 * the level also records it as the fresh unlocked or fresh completed level, and completing also
 * grants stars. Reset clears both fresh markers but leaves lock and completion alone, and
 * SetLocked leaves the fresh markers alone.
 */
using UnityEngine;

using GarleLin;
using MadLevelManager;

public class MapDemo : MonoBehaviour {
    [SerializeField] string levelName;
    [SerializeField] int stars;

    public void SetFreshUnlocked() {
        MadLevelProfile.SetProfileString(MadLayout.FreshUnlockedLevelProperty, levelName);
    }

    [EasyEditor.Inspector]
    public void SetUnlocked() {
        MadLevelProfile.SetLocked(levelName, false);
        SetFreshUnlocked();
    }

    public void SetFreshCompleted() {
        MadLevelProfile.SetProfileString(MadLayout.FreshCompletedLevelProperty, levelName);
    }

    [EasyEditor.Inspector]
    public void SetCompleted() {
        MadLevelProfile.SetCompleted(levelName, true);
        SetFreshCompleted();
        SetStars();
    }

    [EasyEditor.Inspector]
    public void SetLocked() {
        MadLevelProfile.SetLocked(levelName, true);
    }

    [EasyEditor.Inspector]
    public void Reset() {
        MadLevelProfile.SetProfileString(MadLayout.FreshUnlockedLevelProperty, string.Empty);
        MadLevelProfile.SetProfileString(MadLayout.FreshCompletedLevelProperty, string.Empty);
    }

    public void SetStars() {
        // Stars are booleans numbered from one: stars = 3 sets star_1, star_2 and star_3. None are
        // cleared, so lowering stars does not remove stars set earlier.
        for (int i = 0; i < stars; i++) {
            MadLevelProfile.SetLevelBoolean(levelName, "star_" + (i+1), true);
        }
    }
}
