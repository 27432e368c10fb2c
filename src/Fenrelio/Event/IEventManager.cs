/*
 * Declares per-action listener registration, removal, clearing, full reset, and sending JSON
 * arguments.
 */
using Newtonsoft.Json.Linq;

namespace Fenrelio.Event
{
	public interface IEventManager
	{
		void Add (string action, IEventListener listener);

		void Remove (string action, IEventListener listener);

		void Clear (string action);
	
		void Reset ();

		void Send (string action, JObject args);
	}
}
