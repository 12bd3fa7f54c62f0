/*
 * Shows one board tile. setSprite places it on a grid measured from the object tagged "anchor" and
 * loads its sprite from Resources under "icon/", and the break animations swap in variants whose
 * names end in 1 or 3. A tap goes to the selectedTileHandle delegate with the row, column and
 * GameObject name, unless the shared windowPopped flag marks an open box.
 */
using UnityEngine;

public class TileView : MonoBehaviour
{
		public Transform anchorPoint;

		public int row;
		public int column;
		public string spriteName;

		public SelectedTile selectedTileHandle;

		public static float width=1.33333f;
		public static float height=1.33333f;

		int counterForBrokenAni = 0;

		void Awake(){
		anchorPoint = GameObject.FindGameObjectWithTag("anchor").transform;
		}

		// Use this for initialization
		void Start ()
		{

		}

		public void setSprite (int row, int column, string name)
		{
				this.row = row;
				this.column = column;
		
		
				
				float tempX = column * width + width / 2;
				// Rows count from 1 at the anchor's height, and each sprite is centred in its
				// cell; row 1, column 2 lands about (3.33, 0.67) from the anchor.
				float tempY = ((row - 1) * height) + height / 2;

				float tempZ = this.gameObject.transform.position.z;
				
				
				
				gameObject.transform.position = new Vector3 (anchorPoint.position.x + tempX, anchorPoint.position.y + tempY, tempZ);
				this.spriteName = name;
				
				//set image
				Sprite s = Resources.Load<Sprite> ("icon/" + name);	
				
				GetComponent<SpriteRenderer> ().sprite = s;
		}

		public void SetAnimationDestroy(){
			Sprite s2 = Resources.Load<Sprite> ("icon/" + spriteName+"3");
			GetComponent<SpriteRenderer> ().sprite = s2;
		}

		public void SetAnimation1(){
			counterForBrokenAni = 0;
			// The first tick runs after 0.1 seconds and then once a second: tick 2 shows the "1"
			// variant, ticks 1 and 3 the plain sprite, and tick 3 stops the repeat.
			InvokeRepeating("PlayAni1", 0.1f, 1f);
		}

		void PlayAni1(){
			counterForBrokenAni ++;
			Sprite s = Resources.Load<Sprite> ("icon/" + spriteName);	
			if (counterForBrokenAni == 2) {
				s = Resources.Load<Sprite> ("icon/" + spriteName+"1");	
			}
			GetComponent<SpriteRenderer> ().sprite = s;

			if (counterForBrokenAni == 3) {
				CancelInvoke ("PlayAni1");
			}
		}

		void OnMouseDown ()
		{
				if (selectedTileHandle != null && !PlayingModel.windowPopped) {
						selectedTileHandle (row, column, this.name);
				}

		}

		public float getY (int _row)
		{
				// Uses the same formula as setSprite, so a caller gets a row's height without
				// moving the tile.
				return anchorPoint.position.y + ((_row - 1) * height) + height / 2;
		}

		// Update is called once per frame
		void Update ()
		{
		}
}
