/*
 * Declares a receiver for an action string with its JSON arguments.
 */
using Newtonsoft.Json.Linq;

namespace Fenrelio.Event
{
	public interface IEventListener
	{
		void Receive(string action, JObject args);
	}
}
