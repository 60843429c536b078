/*
 * Inspector helper that marks the first levelIndex levels of the named group in the active
 * configuration as unlocked and completed.
 */
using UnityEngine;
using MadLevelManager;

public class MadLevelProfileDemo : MonoBehaviour {
    [SerializeField] string groupName;
    [SerializeField] string levelName;
    [SerializeField] int levelIndex;

    [EasyEditor.Inspector]
    public void SetCompletedUpTo() {
        var group = MadLevelConfiguration.GetActive().FindGroupByName(groupName);
        var levels = group.GetLevels();

        // levelIndex is a count. With 3, levels 0, 1 and 2 are set, and the level at index 3 is
        // left as it was.
        for (int i = 0; i < levelIndex; i++) {
            MadLevelProfile.SetLocked(levels[i].name, false);
            MadLevelProfile.SetCompleted(levels[i].name, true);
        }
    }
}
