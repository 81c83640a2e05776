/*
 * Defines the server response envelope: shared model snapshots, an array of server events, a
 * status code and message, and a generic subclass that adds a typed result constrained to AResult.
 */
using merc.core;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using Newtonsoft.Json;

namespace drataVio.core
{
	public abstract class Response
	{
		public Models models;
		public IServerEvent[] events;
		public StatusCode statusCode;
		public string msg;

		public enum StatusCode
		{
			/// <summary>
			/// Each status value is a distinct power of two, from 1 to 16.
			/// </summary>
			OK = 1, ERROR = 2, ERROR_FEEDBACK = 4, ERROR_UPDATE = 8, ERROR_BLOCKED = 16
		}

		public sealed class Models
		{
			public User user;
			public Town town;
			public Map map;
			public Group group;
			public drataVio.models.Wares wares;
			public Payment payment;
			public All all;
			public Localization i18n;
			public Constants con;
		}
	}

	public sealed class Response<T> : Response
		where T : AResult
	{
		public T result;
	}
}
