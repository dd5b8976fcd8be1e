using UnityEngine;

namespace RalmeBex {
	public class ButtonBehaviour : PMLBehaviour {
		// button state
		public const int STATE_NORMAL	= 0;
		public const int STATE_HOVER	= 1;
		public const int STATE_COUNT	= 2;

		// button state object name
		private static string[] OBJ_NAME = new string[] { "normal", "hover" };

		// event callback function delegate
		public delegate void ButtonEvent(string etype);

		// event callback variable
		private ButtonEvent _EventCallbackFunc;

		// state object array
		private GameObject[] _ObjState = new GameObject[STATE_COUNT];

		// enable / disable
		private bool _Enable = true;

		// visibility
		private bool _Visible = true;

		// visible property
		public bool Visible {
			get { return _Visible; }
			set {
				if(value != _Visible) {
					gameObject.SetActive(value);
					_Visible = value;
				}
			}
		}

		// enable property
		public bool Enable {
			get { return _Enable; }
			set {
				if(value != _Enable) {

					// change normal color
					GameObject go = _ObjState[STATE_NORMAL];
					if(go != null) {
						SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
						if(sr != null) {
							// Disabled buttons keep their normal sprite but tint it dark grey;
							// only the normal state object is tinted, never the hover one.
							sr.color = value ? new Color(1, 1, 1) : new Color(0.27450982f, 0.27450982f, 0.27450982f);
						}
					}
					// change normal state
					SetStateNormal();

					_Enable = value;
				}
			}
		}

		// change normal state
		public void SetStateNormal() {
			HideChild();
			StateActive(STATE_NORMAL);
		}

		// Awake
		protected void Awake () {
			for(int i=0; i<STATE_COUNT; i++) {
				// Children named "normal" and "hover" must exist; a missing one makes Find return
				// null and .gameObject throws here.
				_ObjState[i] = transform.Find(OBJ_NAME[i]).gameObject;
			}
			// The collider is sized from the state objects, so it must be built after they are
			// found.
			MakeCollider();
			SetStateNormal();
		}

		// event callback function
		protected void OnMouseDown() {
			if(EventEnable()) {
				HideChild();
				StateActive(STATE_HOVER);
			}
		}
		protected void OnMouseUp() {
			if(EventEnable()) {
				HideChild();
				StateActive(STATE_NORMAL);
			}
		}
		protected void OnMouseUpAsButton() {
			// Fires only when press and release land on this collider, and not while the button is
			// hidden or disabled.
			if(_EventCallbackFunc != null && EventEnable()) {
				_EventCallbackFunc("OnMouseUpAsButton");
			}
		}

		// hide all child object
		private void HideChild() {
			for(int i=0; i<STATE_COUNT; i++) {
				GameObject go = _ObjState[i];
				if(go != null) {
					go.SetActive(false);
				}
			}
		}
		// active specified state
		private void StateActive(int state) {
			if(_ObjState[state] != null) {
				_ObjState[state].SetActive(true);
			}
		}

		public void Hide() {
			HideChild();
			gameObject.SetActive(false);
			_Visible = false;
		}		

		public void Show() {
			HideChild();
			gameObject.SetActive(true);
			_Visible = true;
			StateActive(STATE_NORMAL);
		}

		// make collider using set size
		private void MakeCollider() {
			BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
			for(int i=0; i<STATE_COUNT; i++) {
				GameObject go = _ObjState[i];
				if(go != null) {
					// Takes the size of the first state object found; its bounds already hold the
					// child's scale.
					bc.size = new Vector2( go.renderer.bounds.size.x,
									 go.renderer.bounds.size.y);
					break;
				}
			}
		}

		// setting event callback
		public void SetEventCallback(ButtonEvent func) {
			_EventCallbackFunc = func;
		}

		// return visible && enable
		private bool EventEnable() {
			// Both flags must be set before taps change the state or reach the callback.
			if(_Visible && _Enable) { return true; }
			return false;
		}
	}
}
