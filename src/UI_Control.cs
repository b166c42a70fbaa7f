/*
 * Main-menu controller. On Awake it fills the level list by cloning l's GameObject once per level
 * known to Levels_Manager, sets the starting visibility of the UI layers and subscribes its
 * handlers to Dispather signals. Menu and in-game signals are forwarded to Levels_Manager. The
 * shop and equip screens are created through RuntimeMonoUI once the shop is initialized, and the
 * remaining handlers toggle layers, open web pages or quit. The shop, equip and close-shop
 * handlers move control between screens by adding and removing listeners at runtime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UI_Control : MonoBehaviour
{
	#region Variables
	[Header("Level Select")]
	public Level l;

	/// <summary>
	/// Holds one clone per LevelDictionary entry, in dictionary order; Show switches them between
	/// the level and arena lists.
	/// </summary>
	List<Level> LevelsList = new List<Level>();

	[Header("UI Layers")]
	public GameObject MainUI;
	public GameObject Background;
	public GameObject MenuButtons;
	public GameObject LevelSelect;
	public GameObject GPG_Buttons;
	public GameObject GPG_Info;
	public GameObject ShopBackground;
	public GameObject Weapon;
	#endregion

	void Awake()
	{
		LoadLevelsData();

		// Starting state: main UI, background, menu buttons and GPG buttons are shown; level
		// select, GPG info, shop background and Weapon are hidden.
		MainUI.SetActive(true);
		Background.SetActive(true);
		MenuButtons.SetActive(true);
		LevelSelect.SetActive(false);
		GPG_Buttons.SetActive(true);
		GPG_Info.SetActive(false);
		ShopBackground.SetActive(false);
		Weapon.SetActive(false);

		#region start
		// NewGame is bound to RTUI_StartGame only after MM_NewGame has been raised, and that same
		// handler opens the equip screen.
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_NewGame, delegate()
			{
				Singleton<Dispather>.GetInstance()
					.Signal.AddListener( Signal.RTUI_StartGame, NewGame );
				LoadEquip();
			} );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_Continue, Continue );
		#endregion
		#region level
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_LevelSelect, ShowLevels );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_ArenaSelect, ShowArenas );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_HideLevelSelect, HideLevels );
		#endregion
		#region shop
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.RTUI_OpenShop, LoadShop );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.RTUI_OpenEquip, LoadEquip );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.RTUI_OpenShopFromEquip, LoadEquipShop );
		Singleton<Dispather>.GetInstance()
			.Signal.RemoveListener( Signal.RTUI_CloseShop, CloseShop );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.S_Exit, ExitShop );
		#endregion
		#region exit
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_OtherGames, OtherGames );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_Exit, ApplicationExit );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.GPG_ShowInfo, ShowGPG_Info );
		#endregion
		#region ingame exit
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.E_Menu, Menu );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.E_ReplayCheckpoint, Replay );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.E_ReplayLevel, ReplayFromStart );
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.E_NextLevel, LoadNextLevel );
		#endregion

		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.MM_Privacy, PrivacyPolicy );
	}
	
	#region Shop
	void LoadShop() //from menu
	{
		Singleton<Dispather>.GetInstance().Analytics.SendView("ShopLoad");
		// When the shop is not loaded yet, the screen is created from the OnShopLoaded callback
		// after Init runs; in both cases the main UI is hidden right away.
		if ( !Singleton<Dispather>.GetInstance().Shop.Loaded )
		{
			Singleton<Dispather>.GetInstance().Shop.OnShopLoaded += delegate() {
				RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop");
			};
			Singleton<Dispather>.GetInstance().Shop.Init();
		}
		else
		{
			RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop");
		}
		MainUI.SetActive(false);
		ShopBackground.SetActive(true);
	}

	void CloseShop() //from menu (shop close)
	{
		Singleton<Dispather>.GetInstance().Analytics.SendView("ShopClose");
		MainUI.SetActive(true);
		ShopBackground.SetActive(false);
	}

	void LoadEquip() //from weapon select
	{		
		Singleton<Dispather>.GetInstance().Analytics.SendView("EquipLoad");
		Singleton<Dispather>.GetInstance()
			.Signal.RemoveListener( Signal.RTUI_CloseShop, LoadEquip );
		if ( !Singleton<Dispather>.GetInstance().Shop.Loaded )
		{
			Singleton<Dispather>.GetInstance().Shop.OnShopLoaded += delegate() {
				RuntimeMonoUI.Create<RuintimeUIMonoEquip>("Equip");
			};
			Singleton<Dispather>.GetInstance().Shop.Init();
		}
		else
		{
			RuntimeMonoUI.Create<RuintimeUIMonoEquip>("Equip");
		}
	}

	void LoadEquipShop() // from equip select
	{
		Singleton<Dispather>.GetInstance().Analytics.SendView("ShopLoadFromEquip");
		Singleton<Dispather>.GetInstance()
			.Signal.AddListener( Signal.RTUI_CloseShop, LoadEquip );
		if ( !Singleton<Dispather>.GetInstance().Shop.Loaded )
		{
			Singleton<Dispather>.GetInstance().Shop.OnShopLoaded += delegate() {
				RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop");
			};
			Singleton<Dispather>.GetInstance().Shop.Init();
		}
		else
		{
			RuntimeMonoUI.Create<RuntimeMonoUIShop>("Shop");
		}
		MainUI.SetActive(false);
		ShopBackground.SetActive(true);
	}
	#endregion

	void LoadLevelsData()
	{
		// With a null or empty dictionary no clones are made, but the template is still hidden
		// below.
		if ( Singleton<Levels_Manager>.GetInstance().LevelDictionary != null &&
			Singleton<Levels_Manager>.GetInstance().LevelDictionary.Count > 0 )
		{
			for ( int i = 0; i < Singleton<Levels_Manager>.GetInstance().LevelDictionary.Count; i++ )
			{
				Level level = Instantiate( l.gameObject ).GetComponent<Level>();
				// SetParent keeps the world transform by default, which can alter the clone's
				// scale under a scaled parent, so localScale is reset to one.
				level.gameObject.transform.SetParent( l.gameObject.transform.parent );
				level.gameObject.transform.localScale = Vector3.one;
				// The id is assigned before SetLevelData is called on the clone.
				level.id = Singleton<Levels_Manager>.GetInstance().LevelDictionary[i].ID;
				level.SetLevelData();

				LevelsList.Add( level );
			}
		}
		// The template is hidden only after cloning, so the clones start active and only the
		// copies remain visible.
		l.gameObject.SetActive(false);
	}

	#region Game in/out
	void NewGame()
	{
		Singleton<Levels_Manager>.GetInstance().NewGame();
	}

	void Continue()
	{
		Singleton<Levels_Manager>.GetInstance().Continue();
	}
	#endregion

	void ShowLevels() {
		Show( false );
	}

	void ShowArenas() {
		Show( true );
	}

	void HideLevels() {
		LevelSelect.SetActive(false);
	}

	void Show( bool isArena )
	{
		GPG_Info.SetActive(false);
		LevelSelect.SetActive(false);
		// For example, ShowArenas passes true, so only clones whose level has isArena true are
		// activated and every other clone is deactivated.
		for ( int i = 0; i < LevelsList.Count; i++ )
		{
			if ( Singleton<Levels_Manager>.GetInstance().GetLevelByID( LevelsList[i].id ).isArena 
				== isArena )
			{
				LevelsList[i].gameObject.SetActive(true);
			}
			else
			{				
				LevelsList[i].gameObject.SetActive(false);
			}
		}
		// LevelSelect was switched off above and is switched on again only after every clone has
		// its final state.
		LevelSelect.SetActive(true);
	}

	/// <summary>
	/// Makes the same layer change as CloseShop, without sending the analytics view.
	/// </summary>
	void ExitShop()
	{
		MainUI.SetActive(true);
		ShopBackground.SetActive(false);
	}

	void ShowGPG_Info()
	{
		GPG_Info.SetActive(true);
	}

	void OtherGames()
	{
		// Opens an external store page in the browser or store app.
		UnityEngine.Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	void PrivacyPolicy()
	{
		UnityEngine.Application.OpenURL("http://examplestudio.example/privacy-policy/");
	}


	void ApplicationExit()
	{
		// Application.Quit has no effect in the editor.
		Singleton<PlayServices>.GetInstance().ShowLoader("Application Exit");
		Application.Quit();
	}

	//in game
	void LoadNextLevel()
	{
		// The in-game end-of-level handlers only forward to Levels_Manager.
		Singleton<Levels_Manager>.GetInstance().LoadNextLevel();
	}

	void Replay()
	{
		Singleton<Levels_Manager>.GetInstance().ReplayLastCheckpoint();
	}

	void ReplayFromStart()
	{
		Singleton<Levels_Manager>.GetInstance().ReplayFromStart();
	}

	void Menu()
	{
		Singleton<Levels_Manager>.GetInstance().LoadMenu();
	}
}
