/*
 * Empty abstract base shared by the action result types below.
 */
namespace drataVio.core
{
	public abstract class AResult
	{
	}
}
