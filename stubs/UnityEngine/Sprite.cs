// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
namespace UnityEngine
{
    public class Sprite : Object
    {
        // A blank placeholder (an asset that is not on this host) shows a blank texture.
        private Sprite() : this(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f))
        {
        }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
        }

        public Texture2D texture { get; }
        public Rect rect { get; }
        /// <summary>
        /// textureRect here always equals rect; Unity trims packed sprites.
        /// </summary>
        public Rect textureRect => rect;
        public Vector2 pivot { get; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite(texture, rect, pivot);
    }
}
