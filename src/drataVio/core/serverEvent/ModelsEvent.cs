/*
 * Server event carrying fresh copies of nine shared models; Fire feeds each to its typed
 * ChangeEventSource, then fires the per-type change notifications, and finally raises one combined
 * Models notification.
 */
using drataVio.models;

namespace drataVio.core.serverEvent
{
	public class ModelsEvent : IServerEvent
	{
		public Localization i18n;
		public Constants con;
		public All all;
		public User user;
		public Town town;
		public Map map;
		public Group group;
		public Wares wares;
		public Payment payment;
		
		public void Fire()
		{
			ChangeEventSource<Localization>.MaybeUpdate(i18n);
			ChangeEventSource<Constants>.MaybeUpdate(con);
			ChangeEventSource<All>.MaybeUpdate(all);
			ChangeEventSource<User>.MaybeUpdate(user);
			ChangeEventSource<Town>.MaybeUpdate(town);
			ChangeEventSource<Map>.MaybeUpdate(map);
			ChangeEventSource<Group>.MaybeUpdate(group);
			ChangeEventSource<Wares>.MaybeUpdate(wares);
			ChangeEventSource<Payment>.MaybeUpdate(payment);

			// All nine MaybeUpdate calls run before any FireIfUpdated, so a Changed handler that
			// reads another model, as the payment controllers read Models.con and Models.user,
			// finds it already given this event's copy.
			var type = ChangeEventSource<Localization>.FireIfUpdated();
			type |= ChangeEventSource<Constants>.FireIfUpdated();
			type |= ChangeEventSource<All>.FireIfUpdated();
			type |= ChangeEventSource<User>.FireIfUpdated();
			type |= ChangeEventSource<Town>.FireIfUpdated();
			type |= ChangeEventSource<Map>.FireIfUpdated();
			type |= ChangeEventSource<Group>.FireIfUpdated();
			type |= ChangeEventSource<Wares>.FireIfUpdated();
			type |= ChangeEventSource<Payment>.FireIfUpdated();
			// The FireIfUpdated results are OR-combined, so MaybeFire receives one value covering
			// every source.
			Models.MaybeFire(type);
		}
	}
}
