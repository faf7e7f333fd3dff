/*
 * Shows a scrolling credits screen over a tiled background. The first Update calls reset, which
 * fills the tile sprite table, lays a grid of background tiles over the visible area, places every
 * credit line through setText and destroys the template objects it copied. Each later Update turns
 * mouse presses into drag and coasting scroll of the camera between 0 and minScroll. It also wraps
 * tiles that leave the top or bottom to the other side, giving each a new sprite from
 * setTileSprite, and keeps the back button pinned to the anchors. A confirm or cancel tap loads
 * the store scene, and a quick double press unlocks a costume through infoHolder.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreditsScene : MonoBehaviour
{

	public GameObject camera, titleSprite, origTile, origLargeText, origSmallText, centerAnchor, topAnchor, bottomAnchor, leftAnchor, rightAnchor, backButtonObject;
	public float camSpeed, camBounceXeno;
	
	/// <summary>
	/// Pool of background tiles made once in reset; Update moves them up or down by the grid height
	/// instead of making new ones.
	/// </summary>
	List<tk2dSprite> tiles = new List<tk2dSprite>();
	int numRows;
	private float sidePadding = 10;
	private float topPadding = 10;
	private int tileSize;
	int numTiles = 150;
	/// <summary>
	/// Sprite ids per environment row, filled by reset; setTileSprite picks a random column from
	/// the row of the tile's depth band.
	/// </summary>
	int[,] tileIDs = new int[4,150]; // [env, num]
	
	/// <summary>
	/// Bounds of the tile grid: anchor positions pushed outward by the paddings. topY and bottomY
	/// are recomputed every Update from the anchors' current positions.
	/// </summary>
	int topY, bottomY, leftX, rightX;
	
	/// <summary>
	/// Share of fingerVel left after one second of coasting, applied per frame as a power of the
	/// frame time.
	/// </summary>
	float fingerFric = 0.2f;
	bool fingerIsDown;
	float curFingerY, prevFingerY,fingerVel;
	
	/// <summary>
	/// Lowest camera y, set at the end of setText from the last credit line. Update keeps the
	/// camera between this value and 0, and setTileSprite splits it into four depth bands; it stays
	/// 0 until reset has run.
	/// </summary>
	float minScroll;
	
	/// <summary>
	/// Counts Update calls so reset runs only on the first one.
	/// </summary>
	int frameTimer;
	
	SoundManager SM;
	InfoHolder infoHolder;
	/// <summary>
	/// Time of the last press, compared with timeForDoubleTap in fingerDown.
	/// </summary>
	float prevTapTime;
	public float timeForDoubleTap;
	
	public InputHelper inputHelper;
	tk2dSlicedSprite backButtonSprite;

	void Start()
	{
		frameTimer = 0;
		infoHolder = GameObject.Find("infoHolder").GetComponent<InfoHolder>();
		SM = GameObject.Find("audioPlayer").GetComponent<SoundManager>();
		backButtonSprite = backButtonObject.GetComponent<tk2dSlicedSprite>();
	}
	
	void reset()
	{

		tk2dSprite tile = origTile.GetComponent<tk2dSprite>();
		string[] names = {"MINE_GROUND_TILE_","ASTEROID_GROUND_TILE_","CYBER_GROUND_TILE_","TEMPLE_GROUND_TILE_"};
		// Fills four rows of numTiles ids. Indices 0 to 7 use their own suffix and later indices
		// repeat suffixes 0 to 2, so a random pick from the 150 columns lands on suffix 0, 1 or 2
		// most of the time; for example index 10 uses suffix 1.
		for(int j = 0; j < 4; j++)
		{
			for(int i = 0; i < numTiles; i++)
			{
				int spriteNum = i;
				if(i >= 8)
					spriteNum = i % 3;
				tileIDs[j,i] = tile.GetSpriteIdByName(names[j]+spriteNum.ToString());
			}
		}

		tileSize = 24;
		// Grid bounds reach past the anchors by the padding so tiles cover the edges; rightX and
		// topY are inclusive limits of the loops below.
		leftX = (int)(leftAnchor.transform.position.x - sidePadding);
		rightX = (int)(rightAnchor.transform.position.x + sidePadding);
		bottomY = (int)(bottomAnchor.transform.position.y - topPadding);
		topY = (int)(topAnchor.transform.position.y + topPadding);
		
		
		// fill in background
		numRows = 0;
		// Lays one tile every tileSize units from bottomY up to topY and from leftX to rightX.
		// numRows counts the rows so the grid height numRows * tileSize can be used to wrap tiles;
		// for example a span of 500 gives 21 rows at offsets 0 to 480.
		for(int y = bottomY; y <= topY; y+= tileSize)
		{
			for(int x = leftX; x <= rightX; x+= tileSize)
			{
				GameObject newObj = Instantiate(origTile, new Vector3(x,y,0), new Quaternion(0,0,0,0)) as GameObject;
				tk2dSprite newTile = newObj.GetComponent<tk2dSprite>();
				// Every starting tile takes a random environment 0 sprite and a 60% grey tint;
				// only tiles recycled later get sprites from setTileSprite.
				newTile.spriteId = tileIDs[0, Random.Range(0,numTiles)];
				float c = 0.6f;
				newTile.color = new Color(c,c,c,1f);
				tiles.Add(newTile);
			}
			
			numRows++;
		}

		// setText must run before the templates are destroyed, since addLine copies origLargeText
		// and origSmallText.
		setText();
		prevTapTime = 0;
		Destroy(origTile);
		Destroy(origLargeText);
		Destroy(origSmallText);
		
	}
	
	void Update()
	{
		frameTimer++;
		// reset runs on the first Update rather than in Start; everything below uses the tiles,
		// bounds and minScroll it sets.
		if(frameTimer == 1)
			reset();
		// The else-if chain makes a press frame call only fingerDown even though GetMouseButton is
		// also true then; held frames call fingerMoved and the release frame calls fingerUp.
		if (Input.GetMouseButtonDown(0))
		{
			fingerDown(Input.mousePosition.y);
		}
		else if(Input.GetMouseButton(0))
		{
			fingerMoved(Input.mousePosition.y);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			fingerUp(Input.mousePosition.y);
		}

		// Frame-rate independent decay: with fingerFric 0.2, two frames of 0.5 s each multiply by
		// about 0.447 twice, the same 0.2 as a single one-second frame.
		fingerVel *= Mathf.Pow(fingerFric,Time.deltaTime);
		if(!fingerIsDown)
		{
			// While not dragging, the camera coasts by the remaining velocity and, while above
			// minScroll, also drifts down at camSpeed units per second.
			float newVal = camera.transform.position.y + fingerVel * Time.deltaTime;
			
			if(newVal > minScroll)
				newVal -= camSpeed * Time.deltaTime;
			// Past either end the position is pulled back part of the way each frame: with
			// camBounceXeno 0.9 and minScroll -1000, a value of -1100 becomes -1090. Above 0 the
			// same blend pulls toward 0.
			if(newVal < minScroll)
			{
				newVal = camBounceXeno * newVal + (1- camBounceXeno) * minScroll;
			}
			if(newVal > 0)
			{
				newVal = camBounceXeno * newVal + (1- camBounceXeno) * 0;
			}
			camera.transform.position = new Vector3(camera.transform.position.x, newVal, camera.transform.position.z);
		}
		
		bottomY = (int)(bottomAnchor.transform.position.y - topPadding);
		topY = (int)(topAnchor.transform.position.y + topPadding);
		
		for(int i = 0; i < tiles.Count; i++)
		{
			// A tile above topY moves down by the whole grid height and one below bottomY moves up
			// by it, so the fixed pool keeps covering the view; each moved tile gets a new sprite
			// for its new depth.
			if(tiles[i].gameObject.transform.position.y > topY)
			{
				tiles[i].gameObject.transform.position -= new Vector3(0,numRows * tileSize,0);
				setTileSprite(tiles[i]);
			}
			if(tiles[i].gameObject.transform.position.y < bottomY)
			{
				tiles[i].gameObject.transform.position += new Vector3(0,numRows * tileSize,0);
				setTileSprite(tiles[i]);
			}
		}
		// Pins the back button to fixed offsets from the left and bottom anchors every frame.
		backButtonObject.transform.position = new Vector3(leftAnchor.transform.position.x + 90, bottomAnchor.transform.position.y + 63, -2);
		
		inputHelper.update();
		// A direction tap only highlights the back button with a click; confirm or cancel then
		// leaves the scene.
		if(inputHelper.TappedLeft || inputHelper.TappedRight || inputHelper.TappedUp || inputHelper.TappedDown)
		{
			SM.playClick(2);
			backButtonSprite.spriteId = backButtonSprite.GetSpriteIdByName("BUTTON_HEAVY_SELECTED_UP"); 
		}
		if(inputHelper.TappedCancel || inputHelper.TappedConfirm)
		{
			backButtonPressed();
		}

	}
	
	// mouse function
	
	void fingerDown(float y)
	{
		// A press stops any coasting and starts the drag at this screen y.
		fingerIsDown = true;
		fingerVel = 0;
		prevFingerY = y;
		curFingerY = y;
	
		// Two presses closer together than timeForDoubleTap unlock the costume through infoHolder;
		// once it is unlocked the check is skipped.
		if( infoHolder.isKickstarterCostumeUnlocked() == false && Time.time - prevTapTime < timeForDoubleTap)
		{
			infoHolder.unlockKickstarterCostume();
			SM.playPurchase();
		}
		
		prevTapTime = Time.time;
	}
	
	void fingerMoved(float y)
	{
		prevFingerY = curFingerY;
		curFingerY = y;
		// Moving the pointer up gives a negative velocity, so the camera moves down and the
		// content follows the finger; this units-per-second value becomes the coasting speed after
		// release.
		fingerVel = (prevFingerY - curFingerY) / Time.deltaTime;
		// The camera moves by the same screen distance the pointer moved, so a 30 pixel drag up
		// lowers the camera by 30.
		float newScroll = camera.transform.position.y + (prevFingerY - curFingerY);
		camera.transform.position = new Vector3(camera.transform.position.x, newScroll, camera.transform.position.z);
	}
	
	void fingerUp(float y)
	{
		// Only clears the flag; fingerVel from the last move carries on as coasting speed in
		// Update.
		fingerIsDown = false;
	}
	
	void backButtonPressed()
	{
		SM.playClick(4);
		Application.LoadLevel("store");
	}
	
	// env : 0 mine, 1 asteroid, 2 cyborg, 3 temple
	void setTileSprite(tk2dSprite tile)
	{
		// The depth band is y divided by a quarter of minScroll, both negative. Example: minScroll
		// -8000 gives quarters of -2000, so y -4500 is band 2, and y -4100 is also band 2 but only
		// 100 from the band edge at -4000.
		int env = Mathf.FloorToInt(tile.transform.position.y / (minScroll/4));
		float fadeBufferDist = tileSize * 9;
		// Within nine tiles of the band's upper edge a tile may take the band above. The chance
		// comes from BasicInfo.map over distance 0 to fadeBufferDist with outputs 1 to 0, so the
		// two environments mix near the seam.
		if(Mathf.Abs(tile.transform.position.y - (minScroll/4)*env) < fadeBufferDist)
		{
			float chance = BasicInfo.map((Mathf.Abs(tile.transform.position.y - (minScroll/4)*env)),0,fadeBufferDist,1,0,true);
			if(Random.value < chance)
				env--;
		}
		// Tiles above 0 give negative bands and tiles below minScroll give bands past 3; both are
		// clamped to the four table rows.
		if(env < 0)  env = 0;
		if(env > 3)
			env = 3;
		
		
		tile.spriteId = tileIDs[env, Random.Range(0,numTiles)];
	}
	
	void addLine(string text, float yPos, bool isBig)
	{
		// Each line is a copy of a template centered on centerAnchor at z -1; Commit applies the
		// new text to the mesh.
		Vector3 pos = new Vector3(centerAnchor.transform.position.x, yPos, -1);
		GameObject newObj = Instantiate(isBig?origLargeText:origSmallText, pos, new Quaternion(0,0,0,0)) as GameObject;
		tk2dTextMesh newText = newObj.GetComponent<tk2dTextMesh>();
		newText.text = text;
		newText.Commit();
	}
	
	void setText ()
	{
		// Lays the credits out top down: names advance curY by smallDif and each section ends with
		// bigDif. The title sprite sits at -150 and the first heading sits 275 below it.
		float curY = -150;
		int smallDif = -60;
		int bigDif = -150;
		
		
		titleSprite.transform.position = new Vector3(centerAnchor.transform.position.x,curY,-1);
		curY -= 275;
		
		addLine("Bright Pebble Studio",curY,true);
		curY += smallDif;
		addLine("Pat Norvel",curY,false);
		curY += smallDif;
		addLine("Sam Tredway",curY,false);
		curY += bigDif;
		
		addLine("Art",curY,true);
		curY += smallDif;
		addLine("Lena Hardcastle",curY,false);
		curY += bigDif;
		
		addLine("Sound",curY,true);
		curY += smallDif;
		addLine("Owen Marchetti",curY,false);
		curY += bigDif;
		
		addLine("Music",curY,true);
		curY += smallDif;
		addLine("Iris Vandermolen",curY,false);
		curY += bigDif;
		
		addLine("ofxSpriteSheetRenderer Library",curY,true);
		curY += smallDif;
		addLine("Theo Brandis",curY,false);
		curY += smallDif;
		addLine("Cole Whitfield",curY,false);
		curY += bigDif;
		
		addLine("Unity Guru",curY,true);
		curY += smallDif;
		addLine("Dana Osterhout",curY,false);
		curY += bigDif;
		
		addLine("Testers",curY,true);
		curY += smallDif;
		addLine("Alex Rennick",curY,false);
		curY += smallDif;
		addLine("Mira Castellan",curY,false);
		curY += smallDif;
		addLine("Noel R. Haskett",curY,false);
		curY += smallDif;
		addLine("Ruth Calloway",curY,false);
		curY += smallDif;
		addLine("Glen O'Dwyer",curY,false);
		curY += smallDif;
		addLine("Eli Brannock",curY,false);
		curY += smallDif;
		addLine("Hugo Lindqvist",curY,false);
		curY += smallDif;
		addLine("Nora Pellham",curY,false);
		curY += smallDif;
		addLine("Mateo Ruiz Ferrante",curY,false);
		curY += smallDif;
		addLine("Clara Voskian",curY,false);
		curY += smallDif;
		addLine("Tess Harwood",curY,false);
		curY += smallDif;
		addLine("Leo Santangelo",curY,false);
		curY += smallDif;
		addLine("Ivan Stroud",curY,false);
		curY += smallDif;
		addLine("Felix Aaron Darby",curY,false);
		curY += smallDif;
		addLine("Rolf Engstrand",curY,false);
		curY += bigDif;

		addLine("Worm Belch by soundmaker_x",curY,false);
		curY += smallDif;
		addLine("freesound.org/people/soundmaker_x",curY,false);
		curY += bigDif;
		
		
		addLine("Special Thanks",curY,true);
		curY += smallDif;
		addLine("Walter Norvel",curY,false);
		curY += smallDif;
		addLine("June Norvel",curY,false);
		curY += smallDif;
		addLine("Dale Marchand",curY,false);
		curY += smallDif;
		addLine("Ada Kessling",curY,false);
		curY += smallDif;
		addLine("Mei Tsao",curY,false);
		curY += smallDif;
		addLine("Vera Langdon",curY,false);
		curY += smallDif;
		addLine("Lyra Catherine Voss",curY,false);
		curY += smallDif;
		addLine("Hugo Lindqvist",curY,false);
		curY += smallDif;
		addLine("Karim Haddadi",curY,false);
		curY += smallDif;
		addLine("Shea Morrow",curY,false);
		curY += smallDif;
		addLine("Eleanor Dunmore",curY,false);
		curY += smallDif;
		addLine("R. Ashby Fenwick",curY,false);
		curY += smallDif;
		addLine("Talia Brookner",curY,false);
		curY += smallDif;
		addLine("Doris Halvorsen",curY,false);
		curY += smallDif;
		addLine("Neil Ormsby",curY,false);
		curY += smallDif;
		addLine("Gwen Kessling",curY,false);
		curY += smallDif;
		addLine("Odette Laurier",curY,false);
		curY += smallDif;
		addLine("Marian Pryce",curY,false);
		curY += smallDif;
		addLine("Holly Norvel Grant",curY,false);
		curY += smallDif;
		addLine("Robin Tull",curY,false);
		curY += smallDif;
		addLine("Ivan Stroud",curY,false);
		curY += smallDif;
		addLine("Dev Arkwright",curY,false);
		curY += smallDif;
		addLine("Simon Elstree",curY,false);
		curY += smallDif;
		addLine("Felix Aaron Darby",curY,false);
		curY += smallDif;
		addLine("Glen O'Dwyer",curY,false);
		curY += smallDif;
		addLine("Hollow Lantern Studio",curY,false);
		curY += smallDif;
		addLine("Marco Bellandi",curY,false);
		curY += smallDif;
		addLine("Lars Penrose",curY,false);
		curY += smallDif;
		addLine("Bob Alder",curY,false);
		curY += smallDif;
		addLine("Pablo Serrat Domenech",curY,false);
		curY += smallDif;
		addLine("Fay Morland",curY,false);
		curY += smallDif;
		addLine("Joan Trevise",curY,false);
		curY += smallDif;
		addLine("Gareth Lowe",curY,false);
		curY += smallDif;
		addLine("Aaron Castile",curY,false);
		curY += smallDif;
		addLine("Quillfern LLC",curY,false);
		curY += smallDif;
		addLine("Pia Westbrook",curY,false);
		curY += smallDif;
		addLine("Reid Cantrell",curY,false);
		curY += smallDif;
		addLine("Otto Reinhalt",curY,false);
		curY += smallDif;
		addLine("Pix3lfox",curY,false);
		curY += smallDif;
		addLine("Lidia Marek",curY,false);
		curY += smallDif;
		addLine("Quinn Z!",curY,false);
		curY += smallDif;
		addLine("Lu Fang",curY,false);
		curY += smallDif;
		addLine("Abel Turcotte",curY,false);
		curY += smallDif;
		addLine("Gus Pemberly",curY,false);
		curY += smallDif;
		addLine("Ruth Calloway",curY,false);
		curY += smallDif;
		addLine("La Ballena Azul",curY,false);
		curY += smallDif;
		addLine("Ray D. Lum",curY,false);
		curY += smallDif;
		addLine("Nick Ardell",curY,false);
		curY += smallDif;
		addLine("QuarkZed",curY,false);
		curY += smallDif;
		addLine("Mossgoblin",curY,false);
		curY += smallDif;
		addLine("Helena Vance-Ortega",curY,false);
		curY += smallDif;
		addLine("Dario Quintana",curY,false);
		curY += smallDif;
		addLine("Wade Sorensen",curY,false);
		curY += smallDif;
		addLine("Clara Voskian",curY,false);
		curY += smallDif;
		addLine("Flynn Harker",curY,false);
		curY += smallDif;
		addLine("Luis Montero",curY,false);
		curY += smallDif;
		addLine("Copper Kettle Studio",curY,false);
		curY += smallDif;
		addLine("Bram Vesters",curY,false);
		curY += smallDif;
		addLine("Maeve O'Connell",curY,false);
		curY += smallDif;
		addLine("TidyBones",curY,false);
		curY += smallDif;
		addLine("Hal Greer",curY,false);
		curY += smallDif;
		addLine("Dean Hollis",curY,false);
		curY += smallDif;
		addLine("Saul Reznik (REZZ)",curY,false);
		curY += smallDif;
		addLine("Moe wearing the Sally Parker Costume",curY,false);
		curY += smallDif;
		addLine("Nora Pellham",curY,false);
		curY += smallDif;
		addLine("Vince Tolland",curY,false);
		curY += smallDif;
		addLine("Ross Keswick",curY,false);
		curY += smallDif;
		addLine("Stan Nowicki",curY,false);
		curY += smallDif;
		addLine("Irene Falk",curY,false);
		curY += smallDif;
		addLine("Amy Tran",curY,false);
		curY += smallDif;
		addLine("Nadia Vesely",curY,false);
		curY += smallDif;
		addLine("Arjun Raghavan",curY,false);
		curY += smallDif;
		addLine("Leon Marsh",curY,false);
		curY += smallDif;
		addLine("Clyde Pennick",curY,false);
		curY += smallDif;
		addLine("Hector Santillan",curY,false);
		curY += smallDif;
		addLine("Harbor Street Studio",curY,false);
		curY += smallDif;
		addLine("The openFrameworks Community",curY,false);
		curY += smallDif;
		addLine("Cozy Burrowz",curY,false);
		
		// Sets the lowest camera y to the last line's y minus the screen height and 50 more;
		// Update and setTileSprite both read it.
		minScroll = curY - Screen.height - 50;
	}
}
