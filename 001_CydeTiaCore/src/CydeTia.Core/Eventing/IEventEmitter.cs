/*
 * Defines a one-method contract for emitting an event identified by both a numeric code and a
 * name, carrying non-generic Hashtable data.
 */
using System.Collections;

namespace Eventing
{
	internal interface IEventEmitter
	{
		void EmitEvent(int eventCode, string eventName, Hashtable eventData);
	}
}
