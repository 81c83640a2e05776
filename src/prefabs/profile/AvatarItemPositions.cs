/*
 * Holds the anchored position of each avatar layer for one layout. The constructor is private, so
 * the only layouts are these shared static instances, and AbstractAvatarImage can compare them by
 * reference. logoMale is male shifted by a fixed offset, and empty, whose vectors are all zero,
 * serves as the not-yet-set value.
 */
using UnityEngine;

namespace prefabs.profile
{
  public class AvatarItemPositions
  {
    public Vector2 hairBG;
    public Vector2 capeBG;
    public Vector2 body;
    public Vector2 face;
    public Vector2 dress;
    public Vector2 eyepatch;
    public Vector2 cape;
    public Vector2 beard;
    public Vector2 hair;
    public Vector2 helmet;
    public Vector2 bracer;

    public static readonly AvatarItemPositions male = new AvatarItemPositions
    {
      hairBG = new Vector2(261f, -63f),
      capeBG = new Vector2(0f, -232f),
      body = new Vector2(265f, -169f),
      face = new Vector2(414f, -60f),
      dress = new Vector2(286f,-196f),
      eyepatch = new Vector2(429f, -74f),
      cape = new Vector2(301f, -158f),
      beard = new Vector2(421f, -104f),
      hair = new Vector2(406f, -46f),
      helmet = new Vector2(403f, -18f),
      bracer = new Vector2(285f, -389f)
    };

    public static readonly AvatarItemPositions female = new AvatarItemPositions
    {
      hairBG = new Vector2(261f, -63f),
      capeBG = new Vector2(0f, -232f),
      body = new Vector2(265f, -169f),
      face = new Vector2(414f, -60f),
      dress = new Vector2(286f,-196f),
      eyepatch = new Vector2(429f, -74f),
      cape = new Vector2(301f, -158f),
      beard = new Vector2(421f, -104f),
      hair = new Vector2(406f, -46f),
      helmet = new Vector2(403f, -18f),
      bracer = new Vector2(285f, -389f)
    };

    /// <summary>
    /// This needs male to be initialized first, which holds because static initializers run in
    /// textual order. Example: face becomes (414 + 16, -60), which is (430, -60).
    /// </summary>
    public static readonly AvatarItemPositions logoMale = male.Add(new Vector2(16, 0));
    /// <summary>
    /// This is the same instance as female, so switching between the two counts as no change.
    /// </summary>
    public static readonly AvatarItemPositions logoFemale = female;
    public static readonly AvatarItemPositions empty = new AvatarItemPositions();

    private AvatarItemPositions() { }

    /// <summary>
    /// Builds a new instance and leaves the source layout as it is.
    /// </summary>
    private AvatarItemPositions Add(Vector2 offset)
    {
      return new AvatarItemPositions
      {
        hairBG = hairBG + offset,
        capeBG = capeBG + offset,
        body = body + offset,
        face = face + offset,
        dress = dress + offset,
        eyepatch = eyepatch + offset,
        cape = cape + offset,
        beard = beard + offset,
        hair = hair + offset,
        helmet = helmet + offset,
        bracer = bracer + offset,
      };
    }
  }
}
