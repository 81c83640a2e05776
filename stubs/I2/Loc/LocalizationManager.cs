// Stand-in for I2 Localization (I2.Loc): the game names the namespace and calls none of it; the game localizes through its own Models.i18n.
namespace I2.Loc
{
    public static class LocalizationManager
    {
    }
}
