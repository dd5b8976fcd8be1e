using UnityEngine;
using TMPro;
/*
 * Dialog Manager
 * 
 * properties
 * - XY				: (Vector2) position x,y
 * - X				: (float) position x
 * - Y				: (float) position y
 * 
 * methods
 * - MoveLerp( Vector2, speed )	: Move at a constant speed. 
 * 				  move speed defaults to 8
 *
 * callback function (sent to the main camera)
 * - void OnDialogClose()		: close button callback
 * - void OnDialogOK()			: OK button
 * - void OnDialogCancel()		: Cancel button
 * - void OnDialogLerpComplete()	: lerp moving finished
 */
namespace RalmeBex {
	public class DialogBehaviour : PMLBehaviour {

		public const int BUTTON_CLOSE	= 0;
		public const int BUTTON_OK 	= 1;
		public const int BUTTON_CANCEL	= 2;
		public const int BUTTON_COUNT	= 3;

		private static DialogBehaviour _Instance = null;

		private static string[] BUTTON_NAME = new string[] {"Close", "OK", "Cancel"};
		private static 	float[] BUTTON_X    = new float[]  { 2.00f,-0.90f, 0.90f}; 
		private static 	float[] BUTTON_Y    = new float[]  { 1.15f,-1.00f,-1.00f}; 


		private const float DEFAULT_SPEED = 8;

		private		GameObject 	_ModalObject = null;				// mask

		private		ButtonBehaviour[] _Buttons = new ButtonBehaviour[BUTTON_COUNT]; 	// buttons object array

		private		TextMeshPro _TextMesh;							// text mesh
		private		float		_Speed;							// lerp speed
		private		Vector3		_Source;						// lerp source Vector3
		private		Vector3		_Target;						// lerp target Vector3
		private		float		_StartTime;						// lerp start time
		private		float		_Distance;						// lerp distance
		private		bool		_Moving;						// lerp moving flag
		// awake
		protected void Awake () {

			// Keeps one dialog alive across scenes; later copies destroy themselves before
			// registering buttons or finding objects.
			if(_Instance != null) {
				Destroy (gameObject);
				return;
			}
			_Instance = this;

			_Moving = false;
			DontDestroyOnLoad (gameObject);	// no destroy scene change

			// register button event call back
			_Buttons[BUTTON_CLOSE] = Utils.AddButtonListener( BUTTON_NAME[BUTTON_CLOSE], OnClose );
			_Buttons[BUTTON_OK] = Utils.AddButtonListener( BUTTON_NAME[BUTTON_OK], OnOK );
			_Buttons[BUTTON_CANCEL] = Utils.AddButtonListener( BUTTON_NAME[BUTTON_CANCEL], OnCancel );

			// find and get component
			_TextMesh = TMProHelper.GetTextMeshPro ("Text");
			// Searched by name across the whole scene, so only one object named "modal" should be
			// active.
			_ModalObject = GameObject.Find("modal");

			// deactive
			gameObject.SetActive (false);
		}

		// setting modal color
		public void SetModalColor(Color color) {
			if(_ModalObject != null) {
				SpriteRenderer sr = _ModalObject.GetComponent<SpriteRenderer>();
				if(sr != null) {
					sr.color = color;
				}
			}
		}

		// construct a property Modal
		private bool Modal {
			get {
				if(_ModalObject != null) { return _ModalObject.activeSelf; }
				return false;
			}
			set {
				if(_ModalObject != null) {
					// Reads the getter, so setting an unchanged value skips SetActive.
					if(Modal != value) { 
						_ModalObject.SetActive(value); 
					}
				}
			}
		}

		// update
		protected void Update() {
			if(_Moving) {
				// Distance covered grows at _Speed units per second; e.g. speed 8 over a 4-unit
				// move gives t = 1 after 0.5 s.
				float dist = (Time.time - _StartTime) * _Speed;
				// A zero-length move gives t = 1, so it ends on the first frame and still sends
				// the completion message.
				float t = _Distance > 0 ? dist / _Distance : 1f;

				transform.position = Vector3.Lerp(_Source, _Target, t);
				// Lerp clamps t to 1, so the exact target is reached and this equality holds.
				if(transform.position == _Target) {
					_Moving = false; 
					// Sent to the main camera; the scene needs a camera tagged MainCamera with a
					// handler, or SendMessage logs an error.
					Camera.main.SendMessage("OnDialogLerpComplete", "none");
				}
			}
		}

		// move lerp moving
		public void MoveLerp(Vector2 target, float speed) {

			_Speed     = speed;
			_Source    = transform.position;
			// Keeps the current depth, so only x and y move.
			_Target    = new Vector3(target.x, target.y, _Source.z);
			_StartTime = Time.time;
			_Distance  = Vector3.Distance(_Source, _Target);
			_Moving    = true;
		}

		// move lerp moving
		public void MoveLerp(Vector2 target) {
			MoveLerp(target, DEFAULT_SPEED );
		}

		//  show dialog at center of camera
		public void ShowDialog(string message, bool modal = true, bool ok_enable = true, bool cancel_enable = true ) {
			ShowDialog(message, new Vector3(0,0), modal, ok_enable, cancel_enable );
		}

		//  show dialog
		public void ShowDialog(string message, Vector3 v, bool modal = true, bool ok_enable = true, bool cancel_enable = true ) {

			// set dialog position and modal
			gameObject.transform.localPosition = v;
			Modal = modal;

			// button state
			_TextMesh.text = message;
			// With both OK and Cancel on, all three buttons go back to their fixed layout
			// positions from BUTTON_X and BUTTON_Y.
			if (ok_enable && cancel_enable) {
				for(int i=0; i<BUTTON_COUNT; i++) {
					ButtonBehaviour button = _Buttons[i];
					if(button != null) {
						button.SetStateNormal();
						button.Visible = true;
						button.XY = new Vector2(BUTTON_X[i], BUTTON_Y[i]); 
					}
				}
			}
			if (ok_enable && !cancel_enable) {

				ButtonBehaviour okButton = _Buttons[BUTTON_OK];
				if(okButton != null) {
					okButton.SetStateNormal();
					okButton.Visible = true;
					// A lone OK button is centred horizontally and keeps its previous y.
					okButton.X = 0; 
				}

				ButtonBehaviour closeButton = _Buttons[BUTTON_CLOSE];
				if(closeButton != null) {
					closeButton.Visible = false;
				}

				ButtonBehaviour cancelButton = _Buttons[BUTTON_CANCEL];
				if(cancelButton != null) {
					cancelButton.Visible = false;
				}

			}
			if (!ok_enable && cancel_enable) {

				ButtonBehaviour okButton = _Buttons[BUTTON_OK];
				if(okButton != null) {
					okButton.Visible = false;
				}

				ButtonBehaviour closeButton = _Buttons[BUTTON_CLOSE];
				if(closeButton != null) {
					closeButton.SetStateNormal();
					closeButton.Visible = true;
				}

				ButtonBehaviour cancelButton = _Buttons[BUTTON_CANCEL];
				if(cancelButton != null) {
					cancelButton.SetStateNormal();
					cancelButton.Visible = true;
					// Cancel alone is centred; close stays shown as a second way out.
					cancelButton.X = 0; 
				}

			}
			if (!ok_enable && !cancel_enable) {
				for(int i=0; i<BUTTON_COUNT; i++) {
					ButtonBehaviour button = _Buttons[i];
					if(button != null) {
						button.Visible = false;
					}
				}
			}

		}

		//  show dialog and activate
		public void ShowDialogActive(string message, Vector3 v, bool modal = true, bool ok_enable = true, bool cancel_enable = true) {
			ShowDialog ( message, v, modal, ok_enable, cancel_enable);
			// ShowDialog does not activate the object, so this call is what makes the dialog
			// appear.
			Visible = true; 
		}

		//  show dialog at center of camera
		public void ShowDialogActive(string message, bool modal = true, bool ok_enable = true, bool cancel_enable = true ) {
			ShowDialog(message, modal, ok_enable, cancel_enable);
			Visible = true; 
		}

		// visible : deactive if invisible
		public bool Visible {
			get { return gameObject.activeSelf; }
			set {
				gameObject.SetActive(value);
				if(value) {
					for(int i=0; i<BUTTON_COUNT; i++) {
						ButtonBehaviour button = _Buttons[i];
						// Buttons hidden by the chosen layout stay hidden; only visible ones are
						// reset.
						if(button != null && button.Visible) { button.SetStateNormal(); }
					}
				}
			}
		}

		// OnClose
		public void OnClose(string etype) {
			// Hides before notifying, so a handler may call ShowDialogActive again without it
			// being undone.
			gameObject.SetActive (false);
			Camera.main.SendMessage("OnDialogClose", etype);
		}

		// OnOK
		public void OnOK(string etype) {
			gameObject.SetActive (false);
			Camera.main.SendMessage("OnDialogOK", etype);
		}

		// OnCancel
		public void OnCancel(string etype) {
			gameObject.SetActive (false);
			Camera.main.SendMessage("OnDialogCancel", etype);
		}
	}
}
