using System;
using System.Collections.Generic;

/// <summary>
/// 消息中心: listeners are kept by event name; a Broadcast calls every listener of that event,
/// and one that nobody listens to does nothing.
/// </summary>
public static class Messenger
{
	static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	public static void AddListener<T>(string eventType, Callback<T> handler){
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	public static void RemoveListener<T>(string eventType, Callback<T> handler){
		Delegate d;
		if(eventTable.TryGetValue(eventType, out d)){
			eventTable[eventType] = Delegate.Remove(d, handler);
		}
	}

	public static void Broadcast<T>(string eventType, T arg1){
		Delegate d;
		if(eventTable.TryGetValue(eventType, out d) && d != null){
			((Callback<T>)d)(arg1);
		}
	}
}
