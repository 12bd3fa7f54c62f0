/*
 * Event data pairing a list of selected tiles with a Command, both stored as passed.
 */
using System;
using System.Collections.Generic;

public class CollectedTileEvent : EventArgs
{
	public List<Tile> selectedTiles;
	public Command command;

	public CollectedTileEvent (List<Tile> selectedTiles, Command command)
	{
		this.selectedTiles = selectedTiles;
		this.command = command;
	}
}
