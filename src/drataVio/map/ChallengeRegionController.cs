/*
 * Opens the full-screen challenge view when its map region is clicked.
 */
using prefabs;

namespace drataVio.map
{
    public class ChallengeRegionController : ARegionController
    {
        public void HandleClick()
        {
            Fullscreen.Show<Challenge>();
        }
    }
}
