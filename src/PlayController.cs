using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using TMPro;
using RalmeBex;


public class PlayController : MonoBehaviour
{
	//
	// Table Index
	//
	const int	BUTTON_PAUSE = 		0; 
	const int	BUTTON_GUIDE = 		1; 
	const int	BUTTON_UNDO = 		2; 
	const int	BUTTON_RESTART = 	3;
	const int	BUTTON_COUNT = 		4;
	
	const int	TEXT_SOLVEDCOUNT = 	0;
	const int	TEXT_MOVECOUNT = 	1;
	const int	TEXT_MODE = 		2;
	const int	TEXT_SOLVED = 		3;
	const int	TEXT_COUNT = 		4;

	GameObject[]		_TableData;
	ud.ObjectData		_StartData;
	int					_SolvedCount;
	int					_SolvedCountAll;
	int					_MoveCount;
	int					_UndoCount;
	ud.UndoBehaviour	_Undo;
    ButtonBehaviour[]   _Buttons = new ButtonBehaviour[BUTTON_COUNT];
	TextMeshPro[]		_TextMeshPro = new TextMeshPro[TEXT_COUNT];

	///
	// Monobehaviour method's
	///
	void Awake()
	{
		Game.GetInstance().GetSoundManager().InitialSFX();
	    _Buttons[BUTTON_PAUSE] = Utils.AddButtonListener("Pause", OnButtonPause);
	    _Buttons[BUTTON_GUIDE] = Utils.AddButtonListener("Guide", OnButtonGuide);
	    _Buttons[BUTTON_UNDO] = Utils.AddButtonListener("Undo", OnButtonUndo);
	    _Buttons[BUTTON_RESTART] = Utils.AddButtonListener("Restart", OnButtonRestart);

		if(_Buttons[BUTTON_GUIDE] != null)
	    {
	    	_Buttons[BUTTON_GUIDE].Enable = false;
	    }
	    
		_TextMeshPro[TEXT_SOLVEDCOUNT] = TMProHelper.GetTextMeshPro("SolvedCount");
		_TextMeshPro[TEXT_MOVECOUNT] = TMProHelper.GetTextMeshPro("MoveCount");
		_TextMeshPro[TEXT_MODE] = TMProHelper.GetTextMeshPro("Mode");
		_TextMeshPro[TEXT_SOLVED] = TMProHelper.GetTextMeshPro("Solved");

		if(Game.GetInstance().GetMode() < 0)
		{
			Game.GetInstance().SetMode(Game.MODE_BEGINNER);
			Game.GetInstance().GetStorage().SetActiveGameData(Game.MODE_BEGINNER);
		}
	}

	void Start()
	{
		Continue();
	}

	// update count and text display.
	int ShowSolvedCount
	{
		set{
			TextMeshPro tmpro = _TextMeshPro[TEXT_SOLVEDCOUNT];
			if(tmpro != null)
			{
				tmpro.text = string.Format("{0}/{1}", value, _SolvedCountAll);
			}
		}
	}
	int ShowMoveCount
	{
		set{
			TextMeshPro tmpro = _TextMeshPro[TEXT_MOVECOUNT];
			if(tmpro != null)
			{
				tmpro.text = value.ToString();
			}
		}
	}
	int ShowMode
	{
		set{
			TextMeshPro tmpro = _TextMeshPro[TEXT_MODE];
			if(tmpro != null)
			{
				tmpro.text = Config.DEF_TEXT_MODE[value];
			}
		}
	}
	string ShowSolved
	{
		set{
			TextMeshPro tmpro = _TextMeshPro[TEXT_SOLVED];
			if(tmpro != null)
			{
				tmpro.text = value;
			}
		}
	}
	void UpdateMoveCount()
	{
		++_MoveCount;
		ShowMoveCount = _MoveCount;
	}
	void UpdateSolvedCount()
	{
		++_SolvedCount;
		++_SolvedCountAll;
		ShowSolvedCount = _SolvedCount;
	}
	void UpdateScoreBoard()
	{
		ShowSolvedCount = _SolvedCount;
		ShowMoveCount = _MoveCount;
		ShowMode = Game.GetInstance().GetMode();
		ShowSolved = Config.DEF_TEXT_SOLVED;
	}

	protected void  Update(){
		if (Input.GetKeyUp (KeyCode.Escape)) {
			OnButtonPause("none");
		}
	}	
	///
	// object management
	///
	void InitialGame(GameObject[] objs, int mc=0, int uc=0)
	{
		_SolvedCount = Game.GetInstance().GetStorage().ActiveSolvedCount;
		_SolvedCountAll = Game.GetInstance().GetStorage().SolvedCountAll;
		_MoveCount = mc;
		_UndoCount = uc;
		_Undo = new ud.UndoBehaviour();
		UpdateScoreBoard();

		if(_TableData != null)
		{
			for(int i = 0; i < _TableData.Length; ++i)
			{
				GameObject go = _TableData[i];
				if(go != null)
				{
					Destroy(go);
				}
			}
		}

		_TableData = new GameObject[Game.GetInstance().GetXYCount()];

		for(int i = 0; i < _TableData.Length; ++i)
		{
			_TableData[i] = null;
		}

		int xCount = Game.GetInstance().GetXCount();
		for(int i = 0; i < objs.Length; ++i)
		{
			GameObject go = objs[i];
			if(go != null)
			{
				CardBehaviour cb = go.GetComponent<CardBehaviour>();
				if(cb != null)
				{
					_TableData[cb.Y * xCount + cb.X] = go;
				}
			}
		}

		StartCoroutine(FadeGameObject(_TableData));
	}

	IEnumerator FadeGameObject(GameObject[] objs)
	{
		for(int i = 0; i < objs.Length; ++i)
		{
			GameObject obj = objs[i];
			if(obj != null)
			{
				obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0);
				Game.GetInstance().GetSoundManager().PlaySFX(SoundManager.SFX_MOVED, 1f);
				yield return new WaitForSeconds(0.05f);
			}
		}
	}

	GameObject[]	InitialObject(ud.ObjectData sd=null, ud.ObjectData td=null)
	{
		GameObject[] objs = Game.GetInstance().GetResourceManager().InstantiateGameObject(td);
		_StartData = sd;
		
		if(_StartData == null)
		{
			_StartData = new ud.ObjectData();
			for(int i = 0; i < objs.Length; ++i)
			{
				GameObject go = objs[i];
				if(go != null)
				{
					CardBehaviour cb = go.GetComponent<CardBehaviour>();
					if(cb != null)
					{
						_StartData.Append(cb.CardID, Helper.GetIDFromXY(cb.X, cb.Y));
					}
				}
			}
		}

		for(int i = 0; i < objs.Length; ++i)
		{
			GameObject go = objs[i];
			
			if(go != null)
			{
				go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, 2);
			}
		}

		return objs;
	}
	
	void Newgame()
	{
		Storage s = Game.GetInstance().GetStorage();
		GameObject[] created = InitialObject(null, null);
		s.CreateAndActivePlayData(_StartData);
		InitialGame(created, s.ActiveMoveCount, s.ActiveUndoCount);
	}
	void Continue()
	{
		Storage s = Game.GetInstance().GetStorage();
		GameObject[] created = InitialObject(s.ActiveStartData, s.ActiveTableData);

		if(s.ActivePlayData == null)
		{
			s.CreateAndActivePlayData(_StartData);
		}
		InitialGame(created, s.ActiveMoveCount, s.ActiveUndoCount);
	}
	GameObject[] GetTableData()
	{
		return _TableData;
	}
	#region Common

	///
	// Operations
	///
	public void OnCardMoved(CardBehaviour card, int sx, int sy, int dx, int dy, bool undo)
	{
		int sourceID = Helper.GetIDFromXY(sx, sy);
		int targetID = Helper.GetIDFromXY(dx, dy);
		if(sourceID != targetID)
		{
			_TableData[targetID] = _TableData[sourceID];
			_TableData[sourceID] = null;
			// save movement history.
			if(!undo)
			{
				_Undo.Add(new ud.UndoData(card, sx, sy));
				
				++ _MoveCount;
				ShowMoveCount = _MoveCount;
			}
			
			ValidateMoveComplete();
		}
		else
		{
			Game.GetInstance().GetSoundManager().PlaySFX(SoundManager.SFX_MOVED, 1f);
		}
	}

	bool ConditionMoveComplete()
	{
		for(int i = 0; i < _StartData.Size; ++i)
		{
			// validate if it's not empty
			GameObject go = _TableData[i];
			if(go == null)
			{
				return false;
			}
			
			CardBehaviour cb = go.GetComponent<CardBehaviour>();
			if(cb == null)
			{
				return false;
			}
			
			// compare between start and current.
			if(i != cb.CardID)
			{
				return false;
			}
		}
		return true;
	}

	void ValidateMoveComplete()
	{
		if(ConditionMoveComplete())
		{
			DialogBehaviour db = Game.GetInstance().GetDialog();
			Game.GetInstance().GetSoundManager().PlaySFX(SoundManager.SFX_SOLVED, 1f);
			UpdateSolvedCount();
			db.ShowDialogActive(Config.DEF_TEXT_ENDGAME, true, true);
			WriteData();
		}
		else
		{
			Game.GetInstance().GetSoundManager().PlaySFX(SoundManager.SFX_TOUCHED, 1f);
		}
	}

	public GameObject GetCardFromXY(int x, int y)
	{
		int id = Helper.GetIDFromXY(x, y);
		return _TableData[id];
	}

	protected void OnApplicationFocus(bool focus)
    {
#if UNITY_EDITOR
#else
        if (!focus)
        {
            WriteData();
        }
#endif
    }

	// undo 
	void DoUndo()
	{
		if(_Undo != null)
		{
			ud.UndoData undo = _Undo.Consume();
			if(undo != null)
			{
				CardBehaviour c = undo.Card;
				GameObject occupant = GetCardFromXY(undo.X, undo.Y);
				if(occupant == null)
				{
					c.DoMoveTo(this, undo.X, undo.Y, true);
					
					++ _UndoCount;
				}
			}
		}
	}

	void OnButtonPause(string etype)
	{
		WriteData();
		AdMobInterstitialController.Instance.ShowInterstitialBeforeLoadlevel("title");
	}
	void OnButtonGuide(string etype)
	{
	}
	void OnButtonUndo(string etype)
	{
		DoUndo();
	}
	void OnButtonRestart(string etype)
	{
		GameObject[] created = InitialObject(_StartData, _StartData);
		InitialGame(created);
	}

	void WriteData()
	{
		Storage storage = Game.GetInstance().GetStorage();
		Storage.GameData gd = storage.ActiveGameData;
		Storage.PlayData pd = storage.ActivePlayData;
		
		gd.SolvedCount = _SolvedCount;
		
		// write table data and tablecount into playdata.
		pd.MoveCount = _MoveCount;
		pd.UndoCount = _UndoCount;
		pd.StartData = _StartData;
		pd.SetTableData(_TableData);
		
		storage.WriteActivePlayData();
	}
	#endregion

	#region dialog
	protected void OnDialogOK(string etype)
	{
		DialogBehaviour dialog = Game.GetInstance().GetDialog();
		dialog.Visible = true;
		dialog.MoveLerp(new Vector2(dialog.X, 7));
		Newgame(); // newgame after click
	}
	protected void OnDialogLerpComplete(string none)
	{
		DialogBehaviour dialog = Game.GetInstance().GetDialog();
		dialog.Visible = false;
	}
	#endregion
}
