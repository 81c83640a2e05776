/*
 * Avatar item sex; male is its only value and is 0.
 */
namespace drataVio.models.types.AvatarItem
{
    public enum Sex
    {
        male = 0
    }
}
