/*
 * Feedback base whose subclasses fill themselves from a server event.
 */
using drataVio.core.serverEvent;

public abstract class AbstractFeedback<T> : AbstractFeedback where T : IServerEvent
{
	public abstract AbstractFeedback InitFromEvent(T e);
}
