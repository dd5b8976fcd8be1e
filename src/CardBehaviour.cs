/*
 * Moves one card of a grid puzzle into a free neighbouring cell, by a click or by a drag depending
 * on the game's move mode. On a click, FindMoveTo tries the four neighbour tests in one of two
 * orders, picked at random, and moves to the first free cell. On a drag, OnMouseDown records the
 * free neighbours in _CanMoveDir. OnMouseDrag then picks one direction from the first motion and
 * keeps the card between its start and that cell. OnMouseUp commits the move or snaps the card
 * back. DoMoveTo updates X/Y, starts the slide coroutine and reports the change to
 * PlayController.OnCardMoved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardBehaviour : MonoBehaviour
{
	/// <summary>
	/// Values of _MouseState. A drag goes MOUSE_UP, then MOUSE_DOWN, then MOUSE_DRAG, then back to
	/// MOUSE_UP.
	/// </summary>
	const int	MOUSE_DOWN = 	0;
	const int	MOUSE_DRAG = 	1;
	const int	MOUSE_UP = 		2;
	
	/// <summary>
	/// Indices into _CanMoveDir, in the same order as the first _Mapper row. DIR_NONE means no drag
	/// direction has been chosen yet.
	/// </summary>
	const int	DIR_NONE = 		-1;
	const int	DIR_UP = 		0;
	const int	DIR_DOWN = 		1;
	const int	DIR_LEFT = 		2;
	const int	DIR_RIGHT = 	3;
	const int	DIR_COUNT = 	4;

	/// <summary>
	/// Multiplies the seconds elapsed since the slide began to give the lerp fraction in
	/// UpdateMoving.
	/// </summary>
	const float MOVE_SPEED = 12f;

	/// <summary>
	/// A neighbour test returns MoveData for a free adjacent cell, or null when that direction is
	/// off the grid or occupied.
	/// </summary>
	delegate ud.MoveData FindMoveToFunc(PlayController pc);	
	/// <summary>
	/// Two orders of the four neighbour tests: row 0 follows the DIR_ indices and row 1 is the
	/// reverse.
	/// </summary>
	List<FindMoveToFunc[]> _Mapper;
	int 			_CardID;
	int 			_X;
	int 			_Y;
	int 			_MouseState; // begin, dragging, end
	/// <summary>
	/// Offset from the card's start position to the point first pressed, so the card keeps that
	/// grab offset while it follows the pointer.
	/// </summary>
	Vector3			_MousePosition;
	/// <summary>
	/// Card position when the drag began; the drag clamp never lets the card move behind it.
	/// </summary>
	Vector3			_LocalPosition;
	ud.MoveData 	_TargetPosition;
	int 			_TargetDir;
	/// <summary>
	/// Free neighbour for each direction, refilled on every press; a null entry means that
	/// direction is blocked.
	/// </summary>
	ud.MoveData[]	_CanMoveDir;
	float			_MoveStartTime;
	bool			_Moving;
	

	///
	// Monobehaviour method's
	///
	protected void Awake()
	{
		// -1 marks an unplaced card, and every neighbour test refuses to move until CardID, X and
		// Y are set through the properties.
		_CardID = -1;
		_X = -1;
		_Y = -1;

		// generate mapper move direction randomly.
		_Mapper = new List<FindMoveToFunc[]>{
			new FindMoveToFunc[] 
			{
				new FindMoveToFunc( this.FindMoveToUP ),
				new FindMoveToFunc( this.FindMoveToDown ),
				new FindMoveToFunc( this.FindMoveToLeft ),
				new FindMoveToFunc( this.FindMoveToRight ),
			},
			new FindMoveToFunc[] 
			{
				new FindMoveToFunc( this.FindMoveToRight ),
				new FindMoveToFunc( this.FindMoveToLeft ),
				new FindMoveToFunc( this.FindMoveToDown ),
				new FindMoveToFunc( this.FindMoveToUP ),
			},
		};

		_CanMoveDir = new ud.MoveData[DIR_COUNT];
	}

	protected void Start()
	{
		ClearCanMoveDir();

		_MouseState = MOUSE_UP;

		_MoveStartTime = 0;
		_Moving = false;
	}

	protected void OnMouseDown()
	{
		if(  Game.GetInstance().GetMoveMode() == Game.MOVE_BY_DRAG )
		{
	        if(_MouseState == MOUSE_UP)
	        {
	            PlayController pc = Camera.main.GetComponent<PlayController>();
	            if(pc != null)
	            {
	                // A press on a card with no free neighbour starts no drag: _MouseState stays
	                // MOUSE_UP, so the later drag and release events are ignored.
	                if(ValidateCanMoveDir(pc))
	                {
	                	_TargetDir = DIR_NONE;
		                _MouseState = MOUSE_DOWN;
	                    _LocalPosition = transform.localPosition;
	                    _MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) - _LocalPosition;
	                }
	            }
	        }
	    }
	}

	protected void OnMouseDrag()
	{
		if(  Game.GetInstance().GetMoveMode() == Game.MOVE_BY_DRAG )
		{
	        if(_MouseState == MOUSE_DOWN || _MouseState == MOUSE_DRAG)
	        {
	        	// hack : lazy find targetdir.
	        	if(_TargetDir == DIR_NONE)
	        	{ 
			        // The direction is chosen once per drag, from the first motion. For example,
			        // diff (0.3, -0.1) has |x| > |y| and x > 0, so it picks DIR_RIGHT if that cell
			        // is free. A motion toward a blocked side leaves DIR_NONE, and the next drag
			        // event tries again.
			        Vector3 diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - _MousePosition - _LocalPosition;
			        if(_CanMoveDir[DIR_UP] != null && diff.y > 0 &&  Mathf.Abs(diff.y) >	Mathf.Abs(diff.x))
			        {
			        	_TargetDir = DIR_UP;
			        	_TargetPosition = _CanMoveDir[DIR_UP];
			        }
			        if(_CanMoveDir[DIR_DOWN] != null && diff.y < 0  && Mathf.Abs(diff.y) >	Mathf.Abs(diff.x))
			        {
			        	_TargetDir = DIR_DOWN;
			        	_TargetPosition = _CanMoveDir[DIR_DOWN];
			        }
			        if(_CanMoveDir[DIR_LEFT] != null && diff.x < 0 && Mathf.Abs(diff.x) >	Mathf.Abs(diff.y))
			        {
			        	_TargetDir = DIR_LEFT;
			        	_TargetPosition = _CanMoveDir[DIR_LEFT];
			        }
			        if(_CanMoveDir[DIR_RIGHT] != null && diff.x > 0	&& Mathf.Abs(diff.x) >	Mathf.Abs(diff.y))
			        {
			        	_TargetDir = DIR_RIGHT;
						_TargetPosition = _CanMoveDir[DIR_RIGHT];
			        }
			    }
			    if(_TargetDir != DIR_NONE)
			    {
		            Vector3 targetPosition = _TargetPosition.GetWorldPosition();
		            Vector3 newPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition) - _MousePosition;
					newPosition.z = 0;
					// Each case locks the other axis and clamps the moving axis between the start
					// and the target cell. For DIR_UP with start y 0 and target y 1.7, a pointer
					// at y 2.5 gives 1.7 and a pointer at y -0.4 gives 0.
					switch(_TargetDir)
					{
						case DIR_UP:
							newPosition.x = transform.localPosition.x;
							if( newPosition.y > targetPosition.y)
								newPosition.y = targetPosition.y;
							if( newPosition.y < _LocalPosition.y)
								newPosition.y = _LocalPosition.y;
						break;
						
						case DIR_DOWN:
							newPosition.x = transform.localPosition.x;
							if( newPosition.y < targetPosition.y)
								newPosition.y = targetPosition.y;
							if( newPosition.y > _LocalPosition.y)
								newPosition.y = _LocalPosition.y;
						break;

						case DIR_LEFT:
							newPosition.y = transform.localPosition.y;
							if( newPosition.x < targetPosition.x)
								newPosition.x = targetPosition.x;
							if( newPosition.x > _LocalPosition.x)
								newPosition.x = _LocalPosition.x;
						break;
						
						case DIR_RIGHT:
							newPosition.y = transform.localPosition.y;
							if( newPosition.x > targetPosition.x)
								newPosition.x = targetPosition.x;
							if( newPosition.x < _LocalPosition.x)
								newPosition.x = _LocalPosition.x;
						break;
					}
		            transform.localPosition = newPosition;
		        }
	            // Set even when no direction was found, so that OnMouseUp still runs and slides
	            // the card back to its cell.
	            _MouseState = MOUSE_DRAG;
	        }
	    }
	}

	protected void OnMouseUp()
	{
		if(  Game.GetInstance().GetMoveMode() == Game.MOVE_BY_DRAG )
		{
	        if(_MouseState == MOUSE_DRAG)
	        {
	            PlayController pc = Camera.main.GetComponent<PlayController>();
	            if(pc != null)
	            {
	                // Travel counts along both axes. With cell size 1.7 the card must move more
	                // than 0.425 to commit; otherwise targetX/targetY stay at the current cell and
	                // DoMoveTo slides it home.
	                Vector3 diff = transform.localPosition - _LocalPosition;
	                float size = Game.GetInstance().GetSize();
	                int targetX = _X;
	                int targetY = _Y;

	                if( Mathf.Abs(diff.x) + Mathf.Abs(diff.y) > size / 4)
	                {
	                	targetX = _TargetPosition.X;
	                	targetY = _TargetPosition.Y;
	                }

	                DoMoveTo(pc, targetX, targetY);
	            }
	        }
	        // Reset outside the controller check, so a release always ends the drag state.
	        _MouseState = MOUSE_UP;
	    }
	}

	protected void OnMouseUpAsButton()
	{
		if(  Game.GetInstance().GetMoveMode() == Game.MOVE_BY_CLICK )
		{
			if(_Moving)
				return;
			_Moving = true;

			PlayController pc = Camera.main.GetComponent<PlayController>();
			if(pc != null)
			{
				ud.MoveData md = FindMoveTo(pc);
				if(md.Valid)
				{
					DoMoveTo(pc, md.X, md.Y);
				}
			}

			_Moving = false;
		}
	}
	///
	// Internal method's
	///
	ud.MoveData FindMoveTo(PlayController pc)
	{
		if(_CardID >= 0 && _X >= 0 && _Y >= 0)
		{
			// The integer Random.Range excludes its maximum, so this yields 1..999, and modulo 2
			// selects mapper row 0 or 1.
			int rindex = Random.Range(1,1000) % 2;
			FindMoveToFunc[] mapper = _Mapper[rindex];

			foreach(FindMoveToFunc f in mapper)
			{
				ud.MoveData md = f(pc);
				if(md != null)
				{
					return md;
				}
			}
		}

		// Returned when the card is unplaced or every neighbour is blocked; callers check Valid.
		return new ud.MoveData(false);
	}

	ud.MoveData FindMoveToUP(PlayController pc)
	{
		if(_CardID >= 0 && _X >= 0 && _Y >= 0)
		{
			// Moving up lowers Y, because row 0 is the top row: POSITION_Y descends from its first
			// entry.
			int targetY = _Y - 1;
			if(targetY >= 0)
			{
				// Occupancy comes from the controller's grid, so the move is allowed only if that
				// cell holds no card.
				GameObject occupant = pc.GetCardFromXY(_X, targetY);
				if(occupant == null)
				{
					return new ud.MoveData(true, _X, targetY);
				}
			}
		}
		return null;
	}
	ud.MoveData FindMoveToDown(PlayController pc)
	{
		if(_CardID >= 0 && _X >= 0 && _Y >= 0)
		{
			int ycount = Game.GetInstance().GetYCount();
			int targetY = _Y + 1;
			if(targetY < ycount)
			{
				GameObject occupant = pc.GetCardFromXY(_X, targetY);
				if(occupant == null)
				{
					return new ud.MoveData(true, _X, targetY);
				}
			}
		}
		return null;
	}
	ud.MoveData FindMoveToLeft(PlayController pc)
	{
		if(_CardID >= 0 && _X >= 0 && _Y >= 0)
		{
			int targetX = _X - 1;
			if(targetX >= 0)
			{
				GameObject occupant = pc.GetCardFromXY(targetX, _Y);
				if(occupant == null)
				{
					return new ud.MoveData(true, targetX, _Y);
				}
			}
		}
		return null;
	}
	ud.MoveData FindMoveToRight(PlayController pc)
	{
		if(_CardID >= 0 && _X >= 0 && _Y >= 0)
		{
			int xcount = Game.GetInstance().GetXCount();
			int targetX = _X + 1;
			if(targetX < xcount)
			{
				GameObject occupant = pc.GetCardFromXY(targetX, _Y);
				if(occupant == null)
				{
					return new ud.MoveData(true, targetX, _Y);
				}
			}
		}
		return null;
	}

	void ClearCanMoveDir()
	{
		for(int i = 0; i < DIR_COUNT; ++i)
		{
			_CanMoveDir[i] = null;
		}
	}
	bool ValidateCanMoveDir(PlayController pc)
	{
		// Row 0 is used because its order matches the DIR_ constants, so slot i receives the
		// result for direction i. The method returns true if any slot is free.
		FindMoveToFunc[] mapper = _Mapper[0];
		bool valid = false;
		for(int i = 0; i < DIR_COUNT; ++i)
		{
			FindMoveToFunc f = mapper[i];
			_CanMoveDir[i] = f(pc); 
			if(_CanMoveDir[i] != null)
			{
				valid = true;
			}
		}

		return valid;
	}

	///
	// Properties
	///
	public int CardID
	{
		get{return _CardID;}
		set{_CardID = value;}
	}
	public int X
	{
		get{return _X;}
		set{_X = value;}
	}
	public int Y
	{
		get{return _Y;}
		set{_Y = value;}
	}

	///
	// Operations
	///
	public void DoMoveTo(PlayController pc, int x, int y, bool undo=false)
	{
		// Negative coordinates make MoveTo return false, and then neither X/Y nor the controller
		// is updated. The old cell is kept for the report, and the undo flag is passed on so the
		// controller does not record undo moves as history.
		if(MoveTo(x, y))
		{
			int sx = _X;
			int sy = _Y;
			_X = x;
			_Y = y;

			// let outsider know about this change.
			pc.OnCardMoved(this, sx, sy, x, y, undo);
		}
	}
	

	///
	// helper function
	///
	bool MoveTo(int x, int y)
	{
		if(x >= 0 && y >= 0)
		{
			// The slide starts from the card's current world position, with z flattened to 0.
			Vector3 source= new Vector3(transform.position.x, transform.position.y, 0);
			Vector3 target = Helper.GetCardWorldPosition(x, y);
			MoveTo(source, target);
			return true;
		}
		return false;
	}
	

	void MoveTo(Vector3 source, Vector3 target)
	{
		// A slide still running would go on writing its own target, so it ends here.
		StopAllCoroutines();
		StartCoroutine( DoMoving(source, target) );
	}

	IEnumerator DoMoving(Vector3 source, Vector3 target)
	{
		// The timer restarts for every slide, so each slide runs from fraction 0.
		_MoveStartTime = Time.time;
		
		while(UpdateMoving(source, target))
		{
			// One frame passes between steps until UpdateMoving reports that the card has arrived.
			yield return new WaitForEndOfFrame();
		}
	}
	bool UpdateMoving(Vector3 source, Vector3 target)
	{
		// Lerp with t >= 1 can round a step away from target, so the target itself is set then and
		// the exact comparison holds on the next frame. At speed 12 that is after about 1/12 s.
		bool complete = (transform.position.x == target.x && transform.position.y == target.y);
		if(!complete)
		{
			// Action depend time -> device speed independent.
			float diff = (Time.time - _MoveStartTime) * MOVE_SPEED;
			// For example, 0.05 s after the start diff is 0.6, so the card sits 60% of the way
			// along. Once diff reaches 1, the exact target is written.
			transform.position = diff >= 1 ? new Vector3(target.x, target.y, 0) : Vector3.Lerp(new Vector3(source.x, source.y, 0), new Vector3(target.x, target.y, 0), diff);
			return true;
		}
		return false;
	}
}
