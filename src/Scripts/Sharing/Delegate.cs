/// <summary>
/// Callback signatures, two parameterless and one passing a tile's row, column and name.
/// </summary>
public delegate void ADGReceiveAd ();
public delegate void MouseClick ();
public delegate void SelectedTile (int row,int column,string name);
