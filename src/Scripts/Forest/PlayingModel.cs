/*
 * Holds the board and rules of a tile-matching game and reports each change through three events
 * for listeners to redraw. The grid is tiles[row, column]; rows below fixedRow act as a spawn row
 * that spawnTiles fills and elevate pushes up into the board. Clicks build selectedTiles and raise
 * selectedTilesHandler, and the removal methods null the cells. reallocate then drops tiles back
 * toward fixedRow, and checkAutoBreak looks for new runs of three among the tiles that moved. The
 * static flags are shared with other scripts, and scores and sound settings persist in
 * PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayingModel
{
	public int score;
	public Tile[,] tiles;
	public  bool isStop;
	public   bool isLineBreak;
	public  bool isAutoBreak;
	public   int point;
	public  int currentTopRow;
	public  bool isGameOver;
	public   static bool isRemovedAds;
	public  static bool windowPopped;
	public  bool isTarget;
	public List<Tile> selectedTiles;
	public List<Tile> relatedMovedTiles;
	public  static int autoBreakNum;
	//member of game control
	public  static bool isSoundOn = true;		
	public  static bool isMusicOn = true;
	public int minusLines = 3;
	public int breakTilePerLine = 3;
	private int highestRow = 13;//meaning alert row and top level
	//member of tile
	public   int rowMax = 14;
	public   int rowNum = 4;
	public   int columnNum = 6;
	public   int fixedRow = 1;
	public   int gameOverRow = 12;
	
	/// <summary>
	/// Every new model reloads the static sound and music flags from PlayerPrefs, defaulting to on
	/// when no key is saved.
	/// </summary>
	public PlayingModel()
	{			
		isSoundOn = PlayerPrefs.GetInt("isSoundOn", 1) == 1;
		isMusicOn = PlayerPrefs.GetInt("isMusicOn", 1) == 1;
		initializeTiles();
	}	
	
	/// <summary>
	/// Setting this property to true clears minusLines rows immediately; writing the field directly
	/// does not.
	/// </summary>
	public bool IsLineBreak {
		get{ return isLineBreak;}
		set
		{
			isLineBreak = value;
			if(isLineBreak){
				handleMinusClickedState(minusLines);
			}				
		}
	}
	
	public event EventHandler<CollectedTileEvent> 	selectedTilesHandler;
	public event EventHandler<ChangedTiles> 		changedTilesHandler;
	public event EventHandler<PlayingEvent> 		playingActionHandler;
	
	public void initializeTiles()
	{
		// Fills rows 0 to rowNum-1 (0..3 by default) with icons icon01 to icon04, and leaves rows
		// rowNum to rowMax-1 empty.
		currentTopRow = rowNum;
		tiles = new Tile[rowMax, columnNum];
		for (int r = 0; r < rowNum; r++) {
			for (int c = 0; c < columnNum; c++) {						
				Tile t = new Tile (r, c, ranName(5));
				tiles [r, c] = t;
			}
		}
	}
	
	/// <summary>
	/// Builds selectedTiles for a click and raises it with a command chosen from the isStop and
	/// isTarget flags; stop takes priority over target. The grid is left unchanged here, and cells
	/// are cleared later by the removal methods.
	/// </summary>
	public void onSelectedTile (int row, int column, string name)
	{
		Command cmd = Command.NORMAL_BREAK;
		Tile tile = tiles [row, column];
		selectedTiles = new List<Tile> ();		
		if (isStop) {
			cmd = Command.STOP_BREAK;
			remark (tile, tile.row, tile.column, tile.name);
		} else if (isTarget) {
			// Target mode selects every tile of the clicked type between fixedRow and highestRow,
			// whether or not the tiles are connected.
			cmd = Command.TARGET_BREAK;
			handleTargetClickedState (tile.row, tile.column);
		} else {
			cmd = Command.NORMAL_BREAK;				
			if (tile != null) {
				remark (tile, tile.row, tile.column, tile.name);							
			} 			
		}
		OnSelectedTiles (new CollectedTileEvent (selectedTiles, cmd));
	}
	
	public void lineButtonHandle ()
	{		
		if (isLineBreak) {
			handleMinusClickedState (minusLines);
		}
		isLineBreak = false;
	}
	
	/// <summary>
	/// Removes brokenRows whole rows starting at fixedRow, for example rows 1-3 when brokenRows is
	/// 3. Unlike the other commands, it nulls the cells immediately. fixedRow + brokenRows must not
	/// exceed rowMax.
	/// </summary>
	public void handleMinusClickedState (int brokenRows)
	{	
		Command cmd = Command.LINE_BREAK;
		selectedTiles = new List<Tile> ();
		for (int r=fixedRow; r<fixedRow+brokenRows; r++) {
			for (int c=0; c<columnNum; c++) {
				if (tiles [r, c] != null) {
					selectedTiles.Add(tiles[r, c]);
					tiles [r, c] = null;
				}
			}
		}
		OnSelectedTiles (new CollectedTileEvent (selectedTiles, cmd));
	}
	
	protected virtual void OnSelectedTiles(CollectedTileEvent e){		
		if (selectedTilesHandler != null) {
			selectedTilesHandler(this, e);
		}
	}
	
	protected virtual void OnChangedTiles(ChangedTiles e){
		if (changedTilesHandler != null) {
			changedTilesHandler(this, e);
		}
	}
	
	protected virtual void OnPlayingAction(PlayingEvent action){
		if (playingActionHandler != null) {
			playingActionHandler(this, action);
		}
	}
	
	public void updateAutoBreak (List<Tile> removedList)
	{
		foreach (Tile t in removedList) {
			tiles [t.row, t.column] = null;				
		}
	}
	
	/// <summary>
	/// for stop break and target break
	/// </summary>
	public void removedTiles(List<Tile> removedList)
	{
		// Each removal method nulls the cell given by the tile's own row and column, so those
		// fields must still match where the tile sits in the grid.
		foreach (Tile t in removedList) {
			tiles [t.row, t.column] = null;				
		}		
	}
	public void updateRemoveTiles (List<Tile> removedList)
	{		
		foreach (Tile tile in removedList) {
			tiles [tile.row, tile.column] = null;
		}
	}
	
	public void stopBreakRemoveTiles (List<Tile> removedList)
	{		
		foreach (Tile tile in removedList) {
			tiles [tile.row, tile.column] = null;
		}
	}
	
	public void targetBreakRemoveTiles (List<Tile> removedList)
	{
		foreach (Tile tile in removedList) {
			tiles [tile.row, tile.column] = null;
		}
	}
	
	public void lineBreakRemoveTiles (List<Tile> removedList)
	{	
	}	
	
	/// <summary>
	/// Gravity pass: in every column, each empty cell takes the tile directly above it, and the
	/// pass repeats enough times to close every gap. Each one-row move increments movedRow. For
	/// example, a tile at row 5 above two empty cells ends at row 3 with movedRow 2, and
	/// checkLineMatching later uses that count to find the tiles that moved.
	/// </summary>
	public void reallocate (List<Tile> removedList)
	{
		for (int c = 0; c < columnNum; c++) {
			for (int r = rowMax-1; r >= 0; r--) {
				for (int i = fixedRow; i < r; i++) {
					if (tiles [i, c] == null && tiles [i + 1, c] != null) {
						tiles [i, c] = tiles [i + 1, c];
						tiles [i + 1, c] = null;
						tiles [i, c].row = i;
						tiles [i, c].column = c;
						tiles [i, c].movedRow++;
					}
				}
			}
		}	
		OnChangedTiles(new ChangedTiles (Change.DROP_TILES, tiles, removedList));
	}	
	
	/// <summary>
	/// Recursive four-way flood fill that adds the connected group of typeToCompare to
	/// selectedTiles. It stops at null cells, at other types and at tiles already collected, and
	/// never goes below fixedRow. selectedTiles must exist before the first call.
	/// </summary>
	public void remark (Tile tile, int r, int c, string typeToCompare)
	{
		if (tile != null) {
			if (tile.name.Equals (typeToCompare, StringComparison.Ordinal)) {//you should use equals for comparing string not use ==					
				if (selectedTiles.Contains (tile)) {
					return;
				}
				selectedTiles.Add (tile);
				if (r > fixedRow) {
					remark (tiles [r - 1, c], r - 1, c, typeToCompare);
				}
				if (c > 0) {
					remark (tiles [r, c - 1], r, c - 1, typeToCompare);
				}
				if (c < columnNum - 1) {
					remark (tiles [r, c + 1], r, c + 1, typeToCompare);
				}
				if (r < rowMax - 1) {
					remark (tiles [r + 1, c], r + 1, c, typeToCompare);
				}
			} else {
				return;
			}
		}
	}

	/// <summary>
	/// Moves every row up by one: going from rowMax-1 down to fixedRow, row r takes row r-1, and
	/// rows below fixedRow are emptied. The descending order makes each row copy its neighbour
	/// before that neighbour is overwritten. The old top row is lost.
	/// </summary>
	public void elevate ()
	{
		for (int r=rowMax-1; r>=0; r--) {
			for (int c = 0; c < columnNum; c++) {
				if (r >= fixedRow) {
					tiles [r, c] = tiles [r - 1, c];
					if (tiles [r, c] != null) {
						tiles [r, c].row = r;
						tiles [r, c].column = c;
					}
				} else {
					tiles [r, c] = null;
				}
			}
		}	
		OnChangedTiles(new ChangedTiles(Change.ADDED_TILES, tiles, selectedTiles));
	}
	
	public void handleTargetClickedState (int r, int c)
	{	
		string name = tiles [r, c].name;
		for (int row = fixedRow; row <= highestRow; row++) {
			for (int column = 0; column < columnNum; column++) {
				if (tiles [row, column] != null) {					
					if (tiles [row, column].name.Equals (name,  StringComparison.Ordinal)) {
						selectedTiles.Add (tiles [row, column]);					
					}
				}
			}			
		}
	}
	
	public void spawnTiles ()
	{
		for (int r=0; r<fixedRow; r++) {
			for (int c = 0; c < columnNum; c++) {
				// The icon pool grows with the score: up to 100 points uses icon01-04, 101-199
				// uses icon01-05, and 200 or more uses icon01-06.
				if (point <= 100) {
					Tile tile = new Tile (r, c, ranName(5));
					tiles [r, c] = tile;
				}else if(point < 200){
					Tile tile = new Tile (r, c, ranName(6));
					tiles [r, c] = tile;
				}else{
					Tile tile = new Tile (r, c, ranName(7));
					tiles [r, c] = tile;
				}
			}
		}
	}
	
	/// <summary>
	/// Raises AUTO_BREAK with the groups found by checkLineMatching and counts it in the static
	/// autoBreakNum, which is shared across instances. When nothing matches, it raises POWER_ENABLE
	/// instead.
	/// </summary>
	public void checkAutoBreak ()
	{
		if (checkLineMatching ()) {
			isAutoBreak = true;
			autoBreakNum ++;
			OnSelectedTiles (new CollectedTileEvent (selectedTiles, Command.AUTO_BREAK));			
		} else {
			//Free enable power
			Hashtable data = new Hashtable();
			data.Add ("Enable power", "NO DATA");
			OnPlayingAction(new PlayingEvent(PlayingAction.POWER_ENABLE, data));
		}
	}
	
	/// <summary>
	/// Works in three stages. First it collects the same-type groups touching any tile that moved
	/// in the last drop, resetting movedRow so each move is checked only once. Next it flags runs
	/// of three with checkCombo. Finally it rebuilds selectedTiles from the flagged tiles. Because
	/// surroundMark expands through remark, the whole connected group of a run is selected: an L of
	/// four tiles that contains a straight three yields all four.
	/// </summary>
	public bool checkLineMatching ()
	{		
		bool isAutoBreakFlag = false;
		relatedMovedTiles = new List<Tile> ();
		for (int r = fixedRow; r < rowMax; r++) {
			for (int c = 0; c < columnNum; c++) {
				if (tiles[r, c] != null && tiles [r, c].movedRow != 0) {
					collectRelatedTiles (tiles [r, c], tiles [r, c].row, tiles [r, c].column, tiles [r, c].name);
					tiles [r, c].movedRow = 0;
				}
			}
		}
		foreach (Tile tile in relatedMovedTiles) {		
			isAutoBreakFlag |= (checkCombo (tile));
		}
		if (isAutoBreakFlag) {
			selectedTiles = new List<Tile>();
			for (int r = fixedRow; r < rowMax; r++) {
				for (int c = 0; c < columnNum; c++) {
					if (tiles [r, c] != null && tiles [r, c].isAutoBreak) {
						surroundMark (tiles [r, c], r, c, tiles [r, c].name);
					}
				}
			}
		}
		return isAutoBreakFlag;
	}
	
	/// <summary>
	/// Flags the tile and its partners with isAutoBreak when the tile is an end or the middle of a
	/// straight run of three equal names, and returns true if any pattern matched. The guards keep
	/// indexes in range: c + 2 is used only for c up to 3, r + 2 only for r up to 10, and the
	/// middle checks only for columns 2-3 and rows 2-11.
	/// </summary>
	public bool checkCombo (Tile tile)
	{
		bool isRemoving = false;		
		if (tile != null) {
			int r = tile.row;
			int c = tile.column;
			if (c < columnNum - breakTilePerLine + 1) {
				if (tiles [r, c + 1] != null && tiles [r, c + 2] != null) {
					if (tile.name.Equals (tiles [r, c + 1].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r, c + 2].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r, c + 1].isAutoBreak = true;
						tiles [r, c + 2].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}
			
			if (c > 1) {		
				if (tiles [r, c - 1] != null && tiles [r, c - 2] != null) {
					if (tile.name.Equals (tiles [r, c - 1].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r, c - 2].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r, c - 1].isAutoBreak = true;
						tiles [r, c - 2].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}
			
			if (r < highestRow - 2) {
				if (tiles [r + 1, c] != null && tiles [r + 2, c] != null) {
					if (tile.name.Equals (tiles [r + 1, c].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r + 2, c].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r + 1, c].isAutoBreak = true;
						tiles [r + 2, c].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}
			
			if (r >= fixedRow + 2) {
				if (tiles [r - 1, c] != null && tiles [r - 2, c] != null) {
					if (tile.name.Equals (tiles [r - 1, c].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r - 2, c].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r - 1, c].isAutoBreak = true;
						tiles [r - 2, c].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}
			
			//middle of segments
			
			if (c > 1 && c < 4) {
				if (tiles [r, c - 1] != null && tiles [r, c + 1] != null) {
					if (tile.name.Equals (tiles [r, c - 1].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r, c + 1].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r, c - 1].isAutoBreak = true;
						tiles [r, c + 1].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}
			
			if (r > 1 && r < highestRow - 1) {	
				if (tiles [r - 1, c] != null && tiles [r + 1, c] != null) {
					if (tile.name.Equals (tiles [r - 1, c].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r + 1, c].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r - 1, c].isAutoBreak = true;
						tiles [r + 1, c].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}
			
			
		}
		return isRemoving;
	}
	
	public void collectMovedTile ()
	{
		
	}
	
	/// <summary>
	/// Works like checkCombo but tests the tile only as the left or bottom end of a run, and still
	/// sets the isAutoBreak flags. The vertical check allows r up to 10.
	/// </summary>
	public bool checkAbleForMatching (Tile tile)
	{
		bool isRemoving = false;		
		if (tile != null) {
			int r = tile.row;
			int c = tile.column;
			if (c < columnNum - breakTilePerLine + 1) {
				if (tiles [r, c + 1] != null && tiles [r, c + 2] != null) {
					if (tile.name.Equals (tiles [r, c + 1].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r, c + 2].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r, c + 1].isAutoBreak = true;
						tiles [r, c + 2].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}			
			
			if (r < highestRow - breakTilePerLine+1) {
				if (tiles [r + 1, c] != null && tiles [r + 2, c] != null) {
					if (tile.name.Equals (tiles [r + 1, c].name, StringComparison.Ordinal) && tile.name.Equals (tiles [r + 2, c].name, StringComparison.Ordinal)) {
						tile.isAutoBreak = true;
						tiles [r + 1, c].isAutoBreak = true;
						tiles [r + 2, c].isAutoBreak = true;
						isRemoving = true;
					}
				}
			}			
		}
		return isRemoving;
	}
	
	/// <summary>
	/// Starts only from a flagged tile, then hands its neighbours to remark, which adds same-type
	/// tiles whether they are flagged or not.
	/// </summary>
	public void surroundMark (Tile tile, int r, int c, string typeToCompare)
	{
		if (tile != null && tile.isAutoBreak) {
			if (tile.name.Equals (typeToCompare, StringComparison.Ordinal)) {//you should use equals for comparing string not use ==					
				if (selectedTiles.Contains (tile)) {
					return;
				}
				tile.isAutoBreak = true;
				selectedTiles.Add (tile);
				if (r > fixedRow) {
					remark (tiles [r - 1, c], r - 1, c, typeToCompare);
				}
				if (c > 0) {
					remark (tiles [r, c - 1], r, c - 1, typeToCompare);
				}
				if (c < columnNum - 1) {
					remark (tiles [r, c + 1], r, c + 1, typeToCompare);
				}
				if (r < rowMax - 1) {
					remark (tiles [r + 1, c], r + 1, c, typeToCompare);
				}
			} else {
				return;
			}
		}
	}
	/// <summary>
	/// Same flood fill as remark, but it gathers tiles into relatedMovedTiles, which
	/// checkLineMatching creates before calling it.
	/// </summary>
	public void collectRelatedTiles (Tile tile, int r, int c, string typeToCompare)
	{
		if (tile != null) {
			if (tile.name.Equals (typeToCompare, StringComparison.Ordinal)) {//you should use equals for comparing string not use ==					
				if (relatedMovedTiles.Contains (tile)) {
					return;
				}
				relatedMovedTiles.Add (tile);
				if (r > fixedRow) {
					collectRelatedTiles (tiles [r - 1, c], r - 1, c, typeToCompare);
				}
				if (c > 0) {
					collectRelatedTiles (tiles [r, c - 1], r, c - 1, typeToCompare);
				}
				if (c < columnNum - 1) {
					collectRelatedTiles (tiles [r, c + 1], r, c + 1, typeToCompare);
				}
				if (r < rowMax - 1) {
					collectRelatedTiles (tiles [r + 1, c], r + 1, c, typeToCompare);
				}
			} else {
				return;
			}
		}
	}
	
	public void removeAds ()
	{		
		// The static flag is toggled rather than set, so two calls restore its previous value.
		isRemovedAds = !isRemovedAds;
		Hashtable data = new Hashtable();
		data.Add ("removed ads", "NO DATA");
		OnPlayingAction(new PlayingEvent(PlayingAction.REMOVED_ADS, data));
	}
	
	/// <summary>
	/// A tile in gameOverRow (12 by default) raises ENDGAME through cleanTile before this returns
	/// true.
	/// </summary>
	public bool checkGameOver ()
	{		
		for (int c = 0; c < columnNum; c++) {
			if (tiles [gameOverRow, c] != null) {
				cleanTile();
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Raises ALERT when row gameOverRow - 1 holds a tile. Otherwise it stores in currentTopRow the
	/// highest occupied row, searching from 11 down to 1, and leaves it unchanged on an empty
	/// board.
	/// </summary>
	public void checkAlerter ()
	{
		if (checkGameOver()) {
			return;
		}else {
			for (int c = 0; c < columnNum; c++) {
				if (tiles [gameOverRow-1, c] != null) {
					Hashtable data = new Hashtable();
					OnPlayingAction(new PlayingEvent(PlayingAction.ALERT, data));
					return;
				}
			}
			for (int r = gameOverRow-1; r > 0; r--) {
				for (int c = 0; c < columnNum; c++) {
					if (tiles [r, c] != null) {
						currentTopRow = r;
						return;
					}
				}
			}
		}		
	}
	
	public void cleanTile()
	{		
		Hashtable data = new Hashtable();
		OnPlayingAction(new PlayingEvent(PlayingAction.ENDGAME, data));	
	}
	
	/// <summary>
	/// The reset action is raised before point is zeroed, so handlers still see the old score.
	/// </summary>
	public void reset()
	{	
		Debug.LogError("ResetOnPauseScreen");
		Hashtable data = new Hashtable();
		OnPlayingAction(new PlayingEvent(PlayingAction.FUCK, data));
		point = 0;
	}
	
	/// <summary>
	/// The reported HightScore is the best score before this game, or 0 when none was saved, while
	/// the "score" key already holds the new best. The board is cleared and refilled before
	/// GAME_OVER is raised, and point is zeroed only afterwards, so handlers can still read it.
	/// </summary>
	public void finishGame()
	{		
		Hashtable data = new Hashtable();		
		int highScore = 0;
		if (!PlayerPrefs.HasKey ("score")) {
			PlayerPrefs.SetInt ("score", point);
		} else {
			highScore = PlayerPrefs.GetInt ("score");
			if (highScore < point) {
				PlayerPrefs.SetInt ("score", point);
			}
		}
		PlayerPrefs.SetInt ("LastScore", point);
		PlayerPrefs.Save ();
		SaveListScore (point);
		data.Add ("YouScore", point);
		data.Add ("HightScore", highScore);
		resetTiles ();
		initializeTiles ();
		windowPopped = false;
		OnPlayingAction(new PlayingEvent(PlayingAction.GAME_OVER, data));
		point = 0;
	}
	
	/// <summary>
	/// Keeps the five best scores as a descending comma list. For example, a stored "50,30,0,0,0"
	/// with score 40 becomes [50,30,0,0,0,40], sorts to [0,0,0,30,40,50] and is rewritten from the
	/// end as "50,40,30,0,0". The stored string needs at least four integer tokens, and int.Parse
	/// throws on a non-numeric token.
	/// </summary>
	private void SaveListScore(int score){
		String list = String.Empty;
		if (!PlayerPrefs.HasKey ("ListScore")) {
			list = score+",0,0,0,0";
			PlayerPrefs.SetString ("ListScore",list);
		} else {
			list = PlayerPrefs.GetString("ListScore");
			String[] tokens = list.Split(',');
			List<int> scores = new List<int>();
			Debug.Log("===================================="+list);
			for(int i = 0; i < tokens.Length; i ++){
				scores.Add(int.Parse(tokens[i]));
			}
			scores.Add(score);
			scores.Sort();
			list = scores[scores.Count-1].ToString();
			for(int i = 2; i < 6; i ++){
				list = list + "," + scores[scores.Count-i];
			}
			PlayerPrefs.SetString ("ListScore", list);
		}
		PlayerPrefs.Save();
	}
	
	public void resetTiles()
	{
		for (int r = 0; r < rowMax; r ++) {
			for (int c = 0; c < columnNum; c ++) {
				tiles [r, c] = null;
			}
		}
	}
	
	/// <summary>
	/// ADD_POINT carries the new running total, not the amount just added.
	/// </summary>
	public void increasePoint (int addedPoint)
	{
		point += addedPoint;
		Hashtable data = new Hashtable();
		data.Add ("point", point);
		OnPlayingAction(new PlayingEvent(PlayingAction.ADD_POINT, data));	
	}
	
	public void pauseState ()
	{		
		Hashtable data = new Hashtable();
		data.Add("empty", "NO DATA");
		OnPlayingAction(new PlayingEvent(PlayingAction.PAUSE, data));
	}
	
	public void resumeState ()
	{		
		Hashtable data = new Hashtable();
		data.Add("empty", "NO DATA");
		OnPlayingAction(new PlayingEvent(PlayingAction.RESUME, data));
	}
	
	public void backToMenuState ()
	{
		Hashtable data = new Hashtable();
		data.Add("empty", "NO DATA");
		OnPlayingAction(new PlayingEvent(PlayingAction.GO_MENU, data));
	}
	
	public void screenChange ()
	{		
		Hashtable data = new Hashtable();
		data.Add("GoPlayScreen", "NO DATA");
		OnPlayingAction(new PlayingEvent(PlayingAction.GO_PLAY, data));
	}
	
	/// <summary>
	/// This method and changeSound store the toggled static flag as 1 or 0, the form the
	/// constructor reads back.
	/// </summary>
	public void changeMusic ()
	{
		isMusicOn = !isMusicOn;
		PlayerPrefs.SetInt("isMusicOn", isMusicOn? 1 : 0);			
		Hashtable data = new Hashtable();
		data.Add("Music", isMusicOn);
		OnPlayingAction(new PlayingEvent(PlayingAction.CHAGNE_MUSIC, data));
	}	
	public void changeSound ()
	{
		isSoundOn = !isSoundOn;
		PlayerPrefs.SetInt("isSoundOn", isSoundOn? 1 : 0);			
		Hashtable data = new Hashtable();
		data.Add("Sound", isSoundOn);
		OnPlayingAction(new PlayingEvent(PlayingAction.CHANGE_SOUND, data));
	}
	
	/// <summary>
	/// Integer Random.Range excludes its upper bound, so x = 5 gives icon01-icon04 and x = 7 gives
	/// icon01-icon06. An x above 7 can return an empty name.
	/// </summary>
	public static string ranName (int x)
	{
		int index = UnityEngine.Random.Range (1, x);
		string name = string.Empty;
		switch (index) {
		case 1:name = "icon01";break;
		case 2:name = "icon02";break;
		case 3:name =  "icon03";break;
		case 4:name = "icon04";break;
		case 5:name =  "icon05";break;
		case 6:name =  "icon06";break;
		
		}
		return name;
	}
}
