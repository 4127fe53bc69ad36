/*
 * Base effect component with an active flag; restart sets it true and stop sets it false.
 */
using UnityEngine;

public class EffectTool : MonoBehaviour
{
    public bool active = true;

    public virtual void restart()
    {
        active = true;
    }

    public virtual void stop()
    {
        active = false;
    }
}
