/*
 * Base for subpages that are shown or hidden by toggling their GameObject; subclasses supply the
 * title.
 */
using UnityEngine;

namespace prefabs
{
    public abstract class AFullscreenSubpage : MonoBehaviour
    {
        public void SetState(bool enable)
        {
            gameObject.SetActive(enable);
        }

        public abstract string GetTitle();
    }
}
