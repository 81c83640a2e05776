/*
 * Paints the region in the user-region colour as soon as it wakes.
 */
namespace drataVio.map
{
  /// <summary>
  /// 用在選擇segment地區的controller
  /// </summary>
  public class UserRegionController : ARegionController
  {
    void Awake()
    {
      region.SetColor(MapColors.userRegion);
    }
  }
}
