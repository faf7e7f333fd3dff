/*
 * Runs the message box shown at the end of a run. reset stores the run's distance rank and coin
 * counts, puts the box 400 units right of the right anchor and picks one message. Update then
 * slides the box left at boxSpeed to 135 units left of that anchor, and pulses the text scale
 * while pulsing is set. Messages are tried in priority order: new best distance, most coins ever,
 * a rank message by chance, and otherwise a random hint; the saved unlock and the forced final
 * message can then replace it. setup must run first to fill the hints and boxSpeed.
 */
using UnityEngine;

public class EndGameAward : MonoBehaviour {

	public tk2dTextMesh textObject;
	string[] hints = new string[13];
	public GameObject rightAnchorObject;
	float boxSpeed;
	int targetX;
	bool pulsing;
	/// <summary>
	/// Set by setDoubleReset so the next Update runs reset again with the stored values, picking
	/// and placing the message anew.
	/// </summary>
	bool doubleReset;
	
	int distRank;
	int coins;
	int bestCoins;

	public bool forceFinalMessage;

	// The run's last unlock, shown again over what each reset picks until the next run.
	public string newUnlock;

	// Use this for initialization
	void Start ()
	{
		forceFinalMessage = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 newPos = new Vector3();
		newPos.y = transform.position.y;
		newPos.z = transform.position.z;
		if(transform.position.x > targetX)
		{
			// Positions are rounded to whole units while sliding; once past targetX the box snaps
			// to it exactly.
			newPos.x = Mathf.Round(transform.position.x - boxSpeed*Time.deltaTime);
			transform.position = newPos;
		}
		else if(transform.position.x != targetX)
		{
			newPos.x = targetX;
			transform.position = newPos;
		}
		
		if(pulsing)
		{
			// Text scale swings between 0.75 and 1.05, repeating about every 6.3 seconds.
			float newScale = 0.75f + Mathf.Abs(Mathf.Sin(Time.time * 0.5f)) * 0.3f;
			textObject.gameObject.transform.localScale = new Vector3(newScale,newScale,1);
		}
		
		if(doubleReset)
		{
			doubleReset = false;
			reset(distRank, coins, bestCoins);
		}
	}
	
	public void setup()
	{
		boxSpeed = 300f;
		
		hints[0] = "Once picked up, items provide a constant effect.";
		hints[1] = "Touch walls to refill your jet fuel.";
		hints[2] = "Ice will make you slide without friction.";
		hints[3] = "Purple nanite clouds will slow you down.";
		hints[4] = "Jump from wall to wall to go up faster.";
		hints[5] = "Spring Boots make you jump higher.";
		hints[6] = "The Fuel Tank prevents your jump fuel from running out.";
		hints[7] = "Ice Touch causes you to freeze everything you touch.";
		hints[8] = "The worm will spit you out if you're holding the Skunk Juice.";
		hints[9] = "Items and upgrades can be purchased with your grubies.";
		hints[10] = "Blue grubies are worth 5 times as much as normal ones.";
		hints[11] = "Always remember to have fun.";
		hints[12] = "Missions must be completed in a single run.";
		
	}

	public void swapHintsForGameBeaten()
	{
		// Only hints[0] changes; reset shows it when forceFinalMessage is set.
		hints[0] = "If you reach the end again, you will return to the mine with a faster worm.";
	}
	
	public void reset(int _distRank, int _coins, int _bestCoins)
	{
		distRank = _distRank;
		coins = _coins;
		bestCoins = _bestCoins;
		
		targetX = (int)(rightAnchorObject.transform.position.x - 135);
		float targetXbleh = Mathf.Round(rightAnchorObject.transform.position.x + 400);
		float targetY = Mathf.Round(rightAnchorObject.transform.position.y);
		transform.position = new Vector3(targetXbleh,targetY,transform.position.z);
		
		if(distRank == 0)
		{
			fitText("NEW BEST DISTANCE");
			pulsing = true;
		}
		else if(coins == bestCoins)
		{
			fitText("MOST GRUBIES EVER COLLECTED");
			pulsing = true;
		}
		else if(distRank > 0 && Random.value > distRank/20.0)
		{
			// Reached with chance 1 - distRank/20, for example 80% at distRank 4 and never from 20
			// up; the rank shown is distRank + 1.
			int val = distRank+1;
			string rankString = val.ToString();
			// The suffix comes from the last digit, with 11, 12 and 13 taking th: distRank 1 shows
			// 2nd, 2 shows 3rd and 10 shows 11th.
			if(rankString[rankString.Length-1] == '1' && rankString != "11")
				rankString += "st";
			else if(rankString[rankString.Length-1] == '2' && rankString != "12")
				rankString += "nd";
			else if(rankString[rankString.Length-1] == '3' && rankString != "13")
				rankString += "rd";
			else
				rankString += "th";
			
			fitText("That was your " + rankString + " longest run ever!");
			pulsing = true;
		}
		else
		{
			// Random.Range with int bounds excludes the upper one, so any of the 13 hints can
			// show.
			fitText(hints[Random.Range(0,hints.Length)]);
			pulsing = false;
		}
		
		// A saved unlock replaces the chosen text and turns pulsing on.
		if(newUnlock != null)
		{
			setNewUnlock(newUnlock);
		}
		
		// Overrides whatever message was picked above with hints[0], the text set by
		// swapHintsForGameBeaten, until the next run.
		if(forceFinalMessage)
		{
			fitText(hints[0]);
		}
		
		// Resets the text scale; while pulsing is set, Update overwrites it on the next frame.
		textObject.gameObject.transform.localScale = new Vector3(1,1,1);
	}
	
	public void fitText(string newText)
	{
		// Wraps at 17 characters per line, counting a trailing space after each word. Example:
		// "Touch walls to refill your jet fuel." becomes three lines, "Touch walls to", "refill
		// your jet" and "fuel.".
		int righthandBuffer = 17;
		string[] splitString = newText.Split(new char[]{' '});
		string goodString = string.Empty;
		int charCounter = 0;
		for(int i = 0; i < splitString.Length; i++)
		{
			if(charCounter + splitString[i].Length <= righthandBuffer)
			{
				goodString += splitString[i] + " ";
				charCounter += splitString[i].Length +1;
			}
			else
			{
				// Drops the trailing space before starting the new line; the final Remove below
				// does the same for the last line.
				goodString = goodString.Remove(goodString.Length-1);
				goodString += "\n" + splitString[i] + " ";
				charCounter = splitString[i].Length + 1;
			}
		}
		goodString = goodString.Remove(goodString.Length-1);
		textObject.text = goodString;
		textObject.Commit();
	}
	
	public void setNewUnlock(string unlock)
	{
		// A key with no match still turns pulsing on but keeps the current text.
		newUnlock = unlock;
		pulsing = true;
		if(unlock == "iceTouch")
			fitText("Ice Touch causes you to freeze everything you touch.");
		if(unlock == "bouncers")
			fitText("Bounce-shrooms will send you into the air if you touch them.");
		if(unlock == "gasTank")
			fitText("The Fuel Tank prevents your jump fuel from running out.");
		if(unlock == "conveyorBelts")
			fitText("Conveyor Belts move you from place to place.");
		if(unlock == "skunkJuice")
			fitText("The worm will spit you out if you're holding the Skunk Juice.");
		if(unlock == "drill")
			fitText("The drill has a mind of its own.");
		if(unlock == "warpCave")
			fitText("The warp pipe is waiting for you by the start.");
		if(unlock == "hologram")
			fitText("Hologram blocks disappear soon after you touch them.");
		if(unlock == "stickyGloves")
			fitText("Sticky Gloves prevent you from sliding down ledges.");
		if(unlock == "naniteCloud")
			fitText("Purple nanite clouds will slow you down.");
		if(unlock == "warpCyborg")
			fitText("The warp pipe is waiting for you by the start.");
		if(unlock == "spice")
			fitText("The Spice makes everything slower.");
		if(unlock == "gravityFlip")
			fitText("In some rooms gravity is reversed.");
		if(unlock == "darkArea")
			fitText("Dark areas have reduced visiblity.");
		if(unlock == "warpTemple")
			fitText("The warp pipe is waiting for you by the start.");
		if(unlock == "spikes")
			fitText("Don't touch spikes.");
		
		// These compare against gotTo2 through gotTo5, built by string plus number concatenation.
		if(unlock == "gotTo" + 2)
			fitText("First time getting to The Cave!");
		if(unlock == "gotTo" + 3)
			fitText("First time getting to The Spaceship!");
		if(unlock == "gotTo" + 4)
			fitText("First time getting to The Temple!");
		if(unlock == "gotTo" + 5)
			fitText("First time getting to The Warp Zone!");
	}
	
	public void setDoubleReset()
	{
		doubleReset = true;
	}
	
	/// <summary>
	/// Read-only views of the values last passed to reset.
	/// </summary>
	public int DistRank
	{
		get
		{
			return distRank;
		}
	}
	public int Coins
	{
		get
		{
			return coins;
		}
	}
	public int BestCoins
	{
		get
		{
			return bestCoins;
		}
	}
	
}
