/*
 * Counts points toward a level target and calls Popwindows.instance.LevelUp when the target is
 * reached.
 */
using UnityEngine;

public class Level : MonoBehaviour
{ 
    public static Level level;
    public int totalPoints;
    public int currentPoints;
    void Awake()
    {
        if (level == null)
        {
            level = this;
        }
        else
        {
            return;
        }
    }

    public void LevelUp()
    {
        currentPoints++;
        // Only exact equality fires, so with totalPoints 3 it is the third call that triggers the
        // popup and disables the component.
        if (totalPoints == currentPoints) {
            Popwindows.instance.LevelUp();
           this.enabled = false;
        }
    }
}
