/*
 * Empty result for actions whose reply carries no data.
 */
namespace drataVio.core.actions
{
    public sealed class DefaultResult : AResult
    {
    }
}
