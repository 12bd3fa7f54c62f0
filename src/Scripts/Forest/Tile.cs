/*
 * Holds a tile's grid cell, icon name, auto-break flag and the number of rows it fell; getOldRow
 * adds movedRow back to recover the row it fell from.
 */
using UnityEngine;

public class Tile
{
	public bool isAutoBreak;
	public int row;
	public int column;
	public string name;
	public int movedRow;
	
	public Tile(int row, int column, string name)
	{
		this.row = row;
		this.column = column;
		this.name = name;
	}
	
	public int getOldRow ()
	{
		return row + movedRow;
	}
}
