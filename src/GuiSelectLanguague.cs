/*
 * Runs a language-selection panel. Each language button applies its language at once: the
 * highlight object moves behind that button and every LanguageText in the scene reloads. The
 * language in effect when the panel started is kept. The close button reapplies it to undo any
 * changes, while the OK button keeps the current choice. When setPauseObject has linked a pause
 * menu, closing also asks that menu to refresh its language. On start, the panel is scaled from
 * the GUI camera's orthographic size.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Types;


	public class GuiSelectLanguague : Gui
	{
		#region editor variables

			/// <summary>
			/// OK and close buttons, plus the highlight object placed behind the selected language
			/// button.
			/// </summary>
			[SerializeField]
			private GameObject		_btnOk;
			[SerializeField]
			private GameObject		_btnClose;
			[SerializeField]
			private GameObject		_shadow;

			/// <summary>
			/// One button per language. pressButton compares the pressed object against these, and
			/// setShadowPosition reads their local positions.
			/// </summary>
			[Header("Languages")]
			[SerializeField]
			private GameObject		_btnEn;
			[SerializeField]
			private GameObject		_btnEs;
			[SerializeField]
			private GameObject		_btnPt;
			[SerializeField]
			private GameObject		_btnRu;
			[SerializeField]
			private GameObject		_btnIt;
			[SerializeField]
			private GameObject		_btnFr;
			[SerializeField]
			private GameObject		_btnDe;
			[SerializeField]
			private GameObject		_btnAr;
			[SerializeField]
			private GameObject		_btnZh;
			[SerializeField]
			private GameObject		_btnNl;
			[SerializeField]
			private GameObject		_btnHi;
			[SerializeField]
			private GameObject		_btnId;
			[SerializeField]
			private GameObject		_btnJa;
			[SerializeField]
			private GameObject		_btnKo;
			[SerializeField]
			private GameObject		_btnPl;
			[SerializeField]
			private GameObject		_btnTh;
			[SerializeField]
			private GameObject		_btnTr;
		#endregion
			
		/// <summary>
		/// Language read from Configuration in Start. The close button reapplies it to discard any
		/// selection made while the panel was open.
		/// </summary>
		private eLanguague	_lastLanguague;
		/// <summary>
		/// Close calls back into _guiPause only when this is true.
		/// </summary>
		private bool		_isPauseMenu = false;
		private GuiPause 	_guiPause;
		/// <summary>
		/// Factor applied to the panel's scale in Start: the GUI camera's orthographic size divided
		/// by 5.
		/// </summary>
		private float       _Scale = 1f;

		public bool IsPauseMenu
		{
			get
			{
				return _isPauseMenu;
			}
			set
			{
				_isPauseMenu = value;
			}
		}


		/// <summary>
		/// Checks the pressed object against each button in turn. A language button applies its
		/// language immediately, so the choice is already live before OK is pressed. An object that
		/// matches no button is ignored.
		/// </summary>
		protected override void pressButton(GameObject pButton)
        {
            if (pButton == _btnEn)
			{
				setLanguague(eLanguague.En);
			}
			else if (pButton == _btnEs)
			{
				setLanguague(eLanguague.Es);
			} 
			else if (pButton == _btnPt)
			{
				setLanguague(eLanguague.Pt);
			} 
			else if (pButton == _btnRu)
			{
				setLanguague(eLanguague.Ru);
			} 
			else if (pButton == _btnIt)
			{
				setLanguague(eLanguague.It);
			}
			else if (pButton == _btnFr)
			{
				setLanguague(eLanguague.Fr);
			} 
			else if (pButton == _btnDe)
			{
				setLanguague(eLanguague.De);
			} 
			else if (pButton == _btnAr)
			{
				setLanguague(eLanguague.Ar);
			}
			else if (pButton == _btnZh)
			{
				setLanguague(eLanguague.Zh);
			} 
			else if (pButton == _btnNl)
			{
				setLanguague(eLanguague.Nl);
			} 
			else if (pButton == _btnHi)
			{
				setLanguague(eLanguague.Hi);
			}
			else if (pButton == _btnId)
			{
				setLanguague(eLanguague.Id);
			} 
			else if (pButton == _btnJa)
			{
				setLanguague(eLanguague.Ja);
			} 
			else if (pButton == _btnKo)
			{
				setLanguague(eLanguague.Ko);
			}
			else if (pButton == _btnTh)
			{
				setLanguague(eLanguague.Th);
			} 
			else if (pButton == _btnTr)
			{
				setLanguague(eLanguague.Tr);
			} 
			else if (pButton == _btnPl)
			{
				setLanguague(eLanguague.Pl);
			} 
			else if (pButton == _btnOk)
			{
				Close();
			}
			else if (pButton == _btnClose)
			{
				// Restore the starting language before closing, undoing any live changes.
				setLanguague(_lastLanguague);
				Close();
			}
        }

		/// <summary>
		/// Records that the panel was opened from the pause menu and keeps that menu so Close can
		/// notify it.
		/// </summary>
		public void setPauseObject(GuiPause pValue)
		{
			_isPauseMenu = true;
			_guiPause = pValue;
		}

		/// <summary>
		/// Base closing runs first, then the linked pause menu, if any, updates to the language now
		/// in effect.
		/// </summary>
		protected override void Close()
		{
			base.Close();
			if (_isPauseMenu)
			{
				_guiPause.setLanguague();
			}
		}

		/// <summary>
		/// Applies a language everywhere it is used: stores it in Configuration, moves the
		/// highlight, passes the enum name (for example "En") to BxAds, and has each LanguageText
		/// reload.
		/// </summary>
		private void setLanguague(eLanguague pLanguague)
		{
			Configuration.Instance.setLanguague( pLanguague );
			setShadowPosition(pLanguague);
			BxAds.GetInstance().SetApplicationLanguage(pLanguague.ToString());

			// FindObjectsOfType returns only active objects, so inactive LanguageText objects are
			// not refreshed by this loop.
			LanguageText[] titles = (LanguageText[])GameObject.FindObjectsOfType(typeof(LanguageText));
			foreach ( var title in titles ){
				title.ChangeLanguage();
			}
        }

		/// <summary>
		/// Places the highlight at the x and y of the chosen language's button, with z fixed at
		/// -0.25. A language with no case here leaves the highlight where it was.
		/// </summary>
		private void setShadowPosition(eLanguague pLanguague)
		{
			switch (pLanguague)
			{
				case eLanguague.En:
					_shadow.transform.localPosition = new Vector3(_btnEn.transform.localPosition.x, _btnEn.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Es: 
					_shadow.transform.localPosition = new Vector3(_btnEs.transform.localPosition.x, _btnEs.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Pt: 
					_shadow.transform.localPosition = new Vector3(_btnPt.transform.localPosition.x, _btnPt.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Ru: 
					_shadow.transform.localPosition = new Vector3(_btnRu.transform.localPosition.x, _btnRu.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.It: 
					_shadow.transform.localPosition = new Vector3(_btnIt.transform.localPosition.x, _btnIt.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Fr: 
					_shadow.transform.localPosition = new Vector3(_btnFr.transform.localPosition.x, _btnFr.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.De: 
					_shadow.transform.localPosition = new Vector3(_btnDe.transform.localPosition.x, _btnDe.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Ar: 
					_shadow.transform.localPosition = new Vector3(_btnAr.transform.localPosition.x, _btnAr.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Zh: 
					_shadow.transform.localPosition = new Vector3(_btnZh.transform.localPosition.x, _btnZh.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Nl: 
					_shadow.transform.localPosition = new Vector3(_btnNl.transform.localPosition.x, _btnNl.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Hi: 
					_shadow.transform.localPosition = new Vector3(_btnHi.transform.localPosition.x, _btnHi.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Id: 
					_shadow.transform.localPosition = new Vector3(_btnId.transform.localPosition.x, _btnId.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Ja: 
					_shadow.transform.localPosition = new Vector3(_btnJa.transform.localPosition.x, _btnJa.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Ko: 
					_shadow.transform.localPosition = new Vector3(_btnKo.transform.localPosition.x, _btnKo.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Pl: 
					_shadow.transform.localPosition = new Vector3(_btnPl.transform.localPosition.x, _btnPl.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Th: 
					_shadow.transform.localPosition = new Vector3(_btnTh.transform.localPosition.x, _btnTh.transform.localPosition.y, -0.25f);
					break;
				case eLanguague.Tr: 
					_shadow.transform.localPosition = new Vector3(_btnTr.transform.localPosition.x, _btnTr.transform.localPosition.y, -0.25f);
					break;

			}
		}

		private void Start()
		{
            _GuiCamera = GuiManager.Instance.GuiCamera;
            // Example: an orthographic size of 5 gives a factor of 1, and a size of 10 doubles the
            // panel's scale.
            _Scale = _GuiCamera.orthographicSize / 5f;
            transform.localScale *= _Scale;
			// Capture the language before any button is pressed, so close can restore it, and
			// highlight its button.
			_lastLanguague = Configuration.Instance.getLanguague();
			setShadowPosition(_lastLanguague);
		}
	}
