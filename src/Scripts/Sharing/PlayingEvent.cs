/*
 * Event data pairing a PlayingAction with a Hashtable of extra values, stored as passed.
 */
using System;
using System.Collections;

public class PlayingEvent : EventArgs
{
	public PlayingAction action;
	public Hashtable data;

	public PlayingEvent (PlayingAction action, Hashtable data)
	{
		this.action = action;
		this.data = data;
	}
}
