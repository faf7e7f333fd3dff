/*
 * Collects directional and button input from the keyboard and, when GameManager.useGamePad is set,
 * from a gamepad into per-frame held and tapped flags. The owner calls update once per frame;
 * because the name is lower-case, Unity never calls it on its own. Keyboard results are computed
 * first and gamepad results are ORed on top. Stick taps are found by comparing this frame's axis
 * value with the last one.
 */
using UnityEngine;

public class InputHelper : MonoBehaviour {

	/// <summary>
	/// Last frame's stick axes, updated only while the gamepad is in use; used to spot the frame a
	/// stick crosses joyMinVal.
	/// </summary>
	float prevGamepadHorzVal;
	float prevGamepadVertVal;

	bool holdingLeft = false;
	bool holdingRight = false;
	bool holdingUp = false;
	bool holdingDown = false;

	bool tappedLeft = false;
	bool tappedRight = false;
	bool tappedUp = false;
	bool tappedDown = false;

	float curHorzVal;
	float curVertVal;

	/// <summary>
	/// Stick deflection beyond ±0.8 counts as holding that direction.
	/// </summary>
	float joyMinVal = 0.8f;

	/// <summary>
	/// These are true only on the frame the key or button went down.
	/// </summary>
	bool tappedConfirm;
	bool tappedPause;
	bool tappedCancel;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	public void update () {

		//start from keyboard, it will setting the true ones, then add in controller values at the end; also, without having to reset falses again

		holdingLeft = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
		holdingRight = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);
		holdingUp = Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
		holdingDown = Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
		
		// These capture keyboard-only holds, before any gamepad input is merged in.
		bool prevLeft = holdingLeft;
		bool prevRight = holdingRight;
		bool prevUp = holdingUp;
		bool prevDown = holdingDown;


		tappedLeft = Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A);
		tappedRight = Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D);
		tappedUp = Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W);
		tappedDown = Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S);


		curHorzVal = Input.GetAxis("Horizontal");
		curVertVal = Input.GetAxis("Vertical");

		tappedConfirm = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Z)  || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift);
		tappedCancel = Input.GetKeyDown(KeyCode.Escape);
		tappedPause = Input.GetKeyDown(KeyCode.P);
		
		
		if(GameManager.useGamePad)
		{
			if(!GameManager.useXboxMapping)
			{
				// Without the Xbox mapping, buttons 4 to 7 act as up, right, down and left.
				holdingLeft = Input.GetKey("joystick button 7") || holdingLeft;
				holdingRight = Input.GetKey("joystick button 5") || holdingRight;
				holdingUp = Input.GetKey("joystick button 4") || holdingUp;
				holdingDown = Input.GetKey("joystick button 6") || holdingDown;
				
				tappedLeft = Input.GetKeyDown("joystick button 7") || tappedLeft;
				tappedRight = Input.GetKeyDown("joystick button 5") || tappedRight;
				tappedUp = Input.GetKeyDown("joystick button 4") || tappedUp;
				tappedDown = Input.GetKeyDown("joystick button 6") || tappedDown;
			}
			
			
			holdingLeft = curHorzVal < -joyMinVal || holdingLeft;
			holdingRight = curHorzVal > joyMinVal || holdingRight;
			holdingUp = curVertVal > joyMinVal || holdingUp;
			holdingDown = curVertVal < -joyMinVal || holdingDown;
			
			// A stick tap needs the axis past the threshold now and not past it last frame; e.g.
			// horizontal 0.5 then 0.9 taps right once, and a second 0.9 frame does not. It is only
			// tested when the keyboard was not already holding that direction.
			if(!prevLeft) tappedLeft = holdingLeft && curHorzVal < -joyMinVal  && prevGamepadHorzVal >= -joyMinVal || tappedLeft;
			if(!prevRight) 	tappedRight = holdingRight && curHorzVal > joyMinVal  && prevGamepadHorzVal <= joyMinVal || tappedRight;
			if(!prevUp) tappedUp = holdingUp && curVertVal > joyMinVal  && prevGamepadVertVal <= joyMinVal || tappedUp;
			if(!prevDown) tappedDown = holdingDown && curVertVal < -joyMinVal && prevGamepadVertVal >= -joyMinVal || tappedDown; 
			
			
			
			
			prevGamepadHorzVal = curHorzVal;
			prevGamepadVertVal =  curVertVal;
			
			
			if(!GameManager.useXboxMapping)
			{
				// Buttons differ per mapping: confirm is 14 versus 0, cancel is 13 or 0 versus 6
				// or 1, and pause is 3 versus 7.
				tappedConfirm = Input.GetKeyDown("joystick button 14")  || tappedConfirm;
				tappedCancel = Input.GetKeyDown("joystick button 13") || Input.GetKeyDown("joystick button 0")  || tappedCancel;
				tappedPause = Input.GetKeyDown("joystick button 3") || tappedPause;
			}
			else
			{
				tappedConfirm = Input.GetKeyDown("joystick button 0") || tappedConfirm;
				tappedCancel = Input.GetKeyDown("joystick button 6") || Input.GetKeyDown("joystick button 1") || tappedCancel;
				tappedPause = Input.GetKeyDown("joystick button 7") || tappedPause;
			}
		}
		
	}

	/// <summary>
	/// P or the gamepad's pause button this frame, or tappedPause from the last update.
	/// </summary>
	public bool checkTappedPause()
	{
		// Unlike update, this reads the joystick pause button whether or not useGamePad is set.
		bool hi=false;

		hi = Input.GetKeyDown(KeyCode.P);

		if(!GameManager.useXboxMapping)
		{
			hi = hi || Input.GetKeyDown("joystick button 3") || tappedPause;
		}
		else
		{
			hi = hi || Input.GetKeyDown("joystick button 7") || tappedPause;
		}


		return hi;
	}





	 
	/// <summary>
	/// The setters overwrite a flag only until the next update recomputes it.
	/// </summary>
	public bool HoldingLeft
	{
		get{ return holdingLeft; }
		set { holdingLeft =  value; }
	}
	public bool HoldingRight
	{
		get{ return holdingRight; }
		set { holdingRight =  value; }
	}
	public bool HoldingUp
	{
		get{ return holdingUp; }
		set { holdingUp =  value; }
	}
	public bool HoldingDown
	{
		get{ return holdingDown; }
		set { holdingDown =  value; }
	}

	public bool TappedLeft
	{
		get{ return tappedLeft; }
		set { tappedLeft =  value; }
	}
	public bool TappedRight
	{
		get{ return tappedRight; }
		set { tappedRight =  value; }
	}
	public bool TappedUp
	{
		get{ return tappedUp; }
		set { tappedUp =  value; }
	}
	public bool TappedDown
	{
		get{ return tappedDown; }
		set { tappedDown =  value; }
	}

	public float CurHorzVal
	{
		get{ return curHorzVal; }
		set { curHorzVal =  value; }
	}

	public float CurVertVal
	{
		get{ return curVertVal; }
		set { curVertVal =  value; }
	}

	public bool TappedConfirm
	{
		get{ return tappedConfirm; }
		set { tappedConfirm =  value; }
	}
	public bool TappedPause
	{
		get{ return tappedPause; }
		set { tappedPause =  value; }
	}
	public bool TappedCancel
	{
		get{ return tappedCancel; }
		set { tappedCancel =  value; }
	}

}
