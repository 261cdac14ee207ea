/*
 * Enables or disables every collider in collidersToToggle at once through triggerOn and
 * triggerOff. A null or empty list makes either call do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleTrigger : MonoBehaviour
{
    public List<Collider> collidersToToggle;

    public void triggerOn()
    {
        if (collidersToToggle != null && collidersToToggle.Count > 0)
        {
            for (int i = 0; i < collidersToToggle.Count; i++)
            {
                collidersToToggle[i].enabled = true;
            }
        }
    }

    public void triggerOff()
    {
        if (collidersToToggle != null && collidersToToggle.Count > 0)
        {
            for (int i = 0; i < collidersToToggle.Count; i++)
            {
                collidersToToggle[i].enabled = false;
            }
        }
    }
}
