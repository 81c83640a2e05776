/*
 * Holds three Inspector-set sprite renderers, background, middle and foreground, with no
 * behaviour.
 */
using UnityEngine;

namespace drataVio.town
{
    public class GroupPatch : MonoBehaviour
    {
        public SpriteRenderer background;
        public SpriteRenderer middle;
        public SpriteRenderer foreground;
    }
}
