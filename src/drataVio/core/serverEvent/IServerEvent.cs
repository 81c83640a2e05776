/*
 * An event object whose effect runs when Fire is called on it.
 */
namespace drataVio.core.serverEvent
{
	public interface IServerEvent
	{
		void Fire();
	}
}
