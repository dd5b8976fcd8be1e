/*
 * Holds game-wide settings in one static instance: the difficulty mode, the move mode, and shared
 * services created on first request. The mode indexes parallel per-mode tables for grid counts,
 * cell size, shifts, card reduction and cell centres. For that reason SetMode must set 0..3 before
 * any getter that reads _Mode, because the default MODE_NONE (-1) is not a valid index. The dialog
 * comes from a resource prefab, instantiated on first use.
 */
using UnityEngine;

using System.Collections.Generic;

using RalmeBex;

class Game
{
	/// <summary>
	/// Mode values index every per-mode table below; MODE_COUNT is their length.
	/// </summary>
	public const int MODE_NONE = 		-1;
	public const int MODE_BEGINNER = 	0;
	public const int MODE_EASY = 		1;
	public const int MODE_NORMAL = 		2;
	public const int MODE_HARD = 		3;
	public const int MODE_COUNT = 		4;

	/// <summary>
	/// CardBehaviour reads these to choose between click handling and drag handling.
	/// </summary>
	public const int MOVE_BY_CLICK = 	0;
	public const int MOVE_BY_DRAG = 	1;

	static readonly Game _Instance = new Game();
    
	static int[] 			COUNT_X = {3, 4, 3, 4};
	static int[] 			COUNT_Y = {3, 4, 3, 4};
	/// <summary>
	/// Cell spacing per mode, matching the gaps between neighbouring POSITION_X entries. A 4x4 grid
	/// uses 1.275, with centres at ±0.6375 and ±1.9125.
	/// </summary>
	static float[]			SIZE = {1.7f, 1.275f, 1.7f, 1.275f};
	static float[]			SHIFT_X = {0, 0, 0, 0};
	static float[]			SHIFT_Y = {0, 0, 0, 0};
	static int[] 			COUNT_REDUCE = {-1, -1, 0, 0};
	static List<float[]>	POSITION_X = 
		new List<float[]>()
		{
			new float[]	{-1.7f, 0, 1.7f},
			new float[]	{-1.9125f, -0.6375f, 0.6375f, 1.9125f},
			new float[]	{-1.7f, 0, 1.7f},
			new float[]	{-1.9125f, -0.6375f, 0.6375f, 1.9125f},
		};
	/// <summary>
	/// Row centres run from top to bottom, so row 0 has the highest y.
	/// </summary>
	static List<float[]>	POSITION_Y = 
		new List<float[]>()
		{
			new float[]	{1.7f, 0, -1.7f},
			new float[]	{1.9125f, 0.6375f, -0.6375f, -1.9125f},
			new float[]	{1.7f, 0, -1.7f},
			new float[]	{1.9125f, 0.6375f, -0.6375f, -1.9125f},
		};

	int				_Mode = MODE_NONE;
	/// <summary>
	/// Drag is the move mode until SetMoveMode changes it.
	/// </summary>
	int				_MoveMode = MOVE_BY_DRAG;
	ResourceManager	_ResourceManager;
    public Storage    _Storage;

    DialogBehaviour _Dialog;
    SoundManager	_SoundManager;
	

	///
	// Class Methods
	///
	static public Game GetInstance()
	{
		return _Instance;
	}

	///
	// Operations
	///
	public int GetMode()
	{
		return _Mode;
	}
	public void SetMode(int v)
	{
		_Mode = v;
	}
	

	public int GetReductionCard()
	{
		return COUNT_REDUCE[GetMode()];
	}

	public int GetXCount()
	{
		return COUNT_X[_Mode];
	}
	public int GetYCount()
	{
		return COUNT_Y[_Mode];
	}
	public int GetXCount(int mode)
	{
		return COUNT_X[mode];
	}
	public int GetYCount(int mode)
	{
		return COUNT_Y[mode];
	}

	public int GetXYCount()
	{
		return GetXCount() * GetYCount();
	}
	public int GetXYCount(int mode)
	{
		return GetXCount(mode) * GetYCount(mode);
	}

	public float GetSize()
	{
		return SIZE[_Mode];
	}

	public float GetShiftX()
	{
		return SHIFT_X[_Mode];
	}
	public float GetShiftY()
	{
		return SHIFT_Y[_Mode];
	}

	public float[] GetXPosition()
	{
		return POSITION_X[_Mode];
	}
	public float[] GetYPosition()
	{
		return POSITION_Y[_Mode];
	}
	public ResourceManager GetResourceManager()
	{
		if (_ResourceManager == null) {
			_ResourceManager = new ResourceManager();
		}
		return _ResourceManager;
	}
	public Storage GetStorage()
	{
		if (_Storage == null) {
			_Storage = new Storage();
		}
		return _Storage;
	}

    public DialogBehaviour GetDialog()
    {
        if (_Dialog == null)
        {
            // If the prefab or its DialogBehaviour is missing, null is returned and the load is
            // tried again on the next call.
            GameObject pref = (GameObject)Resources.Load("UI/Base/Dialog/dialog", typeof(GameObject));
            if (pref != null)
            {
                GameObject obj = (GameObject)MonoBehaviour.Instantiate(pref);
                if (obj != null)
                {
                    _Dialog = obj.GetComponent<DialogBehaviour>();
                }
            }
        }
        return _Dialog;
    }

	public SoundManager GetSoundManager()
	{
		if(_SoundManager == null)
		{
			_SoundManager = new SoundManager();
		}
		return _SoundManager;
	}

	public int		GetMoveMode()
	{
		return _MoveMode;
	}
	public void 	SetMoveMode(int v)
	{
		_MoveMode = v;
	}
}
