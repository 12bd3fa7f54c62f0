/*
 * Event data for one tile change: the change kind, the tile grid after the change and the removed
 * tiles, which may be null.
 */
using System;
using System.Collections.Generic;

public class ChangedTiles : EventArgs
{
	public Change changedType;
	public Tile[,] newTiles;
	public List<Tile> removedTiles;

	public ChangedTiles (Change changedType, Tile[,] newTiles, List<Tile> removedTiles)
	{
		this.changedType = changedType;
		this.newTiles = newTiles;
		this.removedTiles = removedTiles;
	}
}
