using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using dk.Taltalio.Welteza.MarketSimulator;
using OfficeWorld;
using dk.Taltalio.Welteza.DB;
using UnityEngine.UI;

/// <summary>
/// Scene singleton that starts the office world and runs the day steps: day begin, market open,
/// customers leaving, market close, day end.
/// </summary>
public class LittleTradersGame : MonoBehaviour
{
    [SerializeField]
    FloorsController floorsController;
    [SerializeField]
    DayCycleController dayCycleController;
    [SerializeField]
    Canvas uiCanvas;
    [SerializeField]
    Canvas canvas;
    [SerializeField]
    Canvas cmCanvas;

    #region Static fields.
    /// The singleton instance.
    private static LittleTradersGame instance;

    #endregion

    #region Fields.
    /// Whether the game is still in the title screen.
    private bool stillInTitleScreen;
    #endregion
    
    #region Properties.
    /// Gets the singleton instance.
    public static LittleTradersGame Instance
    {
        get
        {
            return instance;
        }
    }
    
    /// Gets or sets whether the game is still in the title screen.
    public bool StillInTitleScreen
    {
        get
        {
            return this.stillInTitleScreen;
        }
        
        set
        {
            this.stillInTitleScreen = value;
        }
    }
    #endregion

    #region Delegates.
    /// <summary>
    /// Listeners subscribe to these to react when the player enters or leaves trading and when
    /// analysts arrive or leave.
    /// </summary>
    public delegate void UnlockableEventDelegate();
    
    public event UnlockableEventDelegate OnOfficeWorldEntered;
    
    public event UnlockableEventDelegate OnOfficeWorldExited;

    public event UnlockableEventDelegate OnAnalystsArrive;

    public event UnlockableEventDelegate OnAnalystsLeave;
    #endregion
    #region Unity methods.
    /// Set the singleton instance.
    private void Awake()
    {
        // The last instance to wake wins; there is no duplicate check.
        instance = this;
    }

    /// Initialize everything needed.
    /// Return is a coroutine.
	private IEnumerator Start()
	{
		// Player data is initialized first because every later step reads
		// UserDataController.Instance.Data.
		UserDataController.Instance.Initialize();
		LocalizationController.Instance.Initialize();

		TutorialController.Instance.Initialize();

		OfficeWorldDollarsController.Instance.Refresh(false);

		ReputationController.Instance.Refresh(false);

		UnlocksController.Instance.UnlockAllIfThatIsTheCase(); // for testing purposes

		MusicController.Instance.ShouldPlay(UserDataController.Instance.Data.Music);
		SFXController.Instance.SfxsEnabled = UserDataController.Instance.Data.Sound;


        floorsController.Initialize();


		// Activating the day cycle object is what lets its own components start running.
		this.dayCycleController.gameObject.SetActive(true);

		OfficeWorldUIController.Instance.StartGame();

		this.uiCanvas.enabled = true;
		this.canvas.enabled = true;

        /// We do not want to initialize the scroll before the
        /// the game has been initialized.
        while (this.stillInTitleScreen) {
			yield return null;
		}

		// The scroll and market wait until the title screen is left, so StillInTitleScreen must be
		// set false elsewhere or this coroutine never gets past the loop above.
		ScrollController.Instance.InitialScroll();

        // Create market on frontbackend
        MarketController.Instance.CreateMarket(EMarketType.USA1920, UserDataController.Instance.Data.SessionID, SessionData.scenarioID, SessionData.marketDayLengthH);

        OptionsController.Instance.SetupOptions();

        // The day loop is started last, after the market exists, because day steps such as
        // DayBegin need the market for this session.
        UITextContainer.Instance.OnDatabaseChange();

        /// Now begin the game world day and time.
        this.StartCoroutine(TimeController.Instance.DayLoop());
	}

	#endregion
	
	#region Methods.
	/// Enters trading mode.
	public void EnterTrading()
	{
        // Time runs at normal speed while trading and is paused in ExitTrading.
        TimeController.Instance.SetRealTimeUpdateDuration(RealTimeUpdateDuration.Normal);

		TradingSessionController.Instance.EnterTradingMode();
		
        this.uiCanvas.enabled = false;
		this.canvas.enabled = false;
		this.cmCanvas.enabled = false;
		
		// The null check avoids invoking an event with no subscribers.
		if (this.OnOfficeWorldExited != null)
		{
			this.OnOfficeWorldExited();
		}

        // well, after the player has finished the tutorial
        TutorialController.Instance.Finish(17);
	}
	
	/// Exits trading mode.
	public void ExitTrading()
	{
        // Leaving trading pauses game time and shows the three office canvases again.
        TimeController.Instance.SetRealTimeUpdateDuration(RealTimeUpdateDuration.Paused);

        this.uiCanvas.enabled = true;
		this.canvas.enabled = true;
		this.cmCanvas.enabled = true;

		// The CM main screen is refreshed only while CM screens are active.
		if (CMScreensController.Instance.IsActive)
		{
			CMMainScreen.Instance.FrontEndRefresh();
		}

		if (this.OnOfficeWorldEntered != null)
		{
			this.OnOfficeWorldEntered();
		}
	}
	
	/// Goes to sleep.
	public void GoToSleep()
	{
		// Night speed lets the game clock pass through the night.
		FacadeController.Instance.ShowFullHeight(1f);

        TimeController.Instance.SetRealTimeUpdateDuration(RealTimeUpdateDuration.Night);

        TutorialController.Instance.Finish(24);
	}
	
    /// Informs backend we are ready for today.
	public void DayBegin()
	{
        // check if scenaio and market has been updated and if new config is needed
        BackEndContinuousCommunicationController.Instance.CheckBackEndForUpdates();

        // Missions are worked out first because the active market stocks below come from them.
        MissionController.Instance.CalculateAvailableMissions();

        // Old market rows are deleted before the database day begins.
        DBController.Instance.DeleteOldDataInGameMarketTables();
        DBController.Instance.DayBegin();

        List<dk.Taltalio.Welteza.DB.StockTableData> mainSceneMissionStocks = MissionController.Instance.GetStocksFromAvailableMissions(UserDataController.Instance.Data.SessionID);
        // This must run after CreateMarket in Start; otherwise MarketController only logs an error
        // and the stocks are dropped.
        MarketController.Instance.SetActiveMarketStocks(UserDataController.Instance.Data.SessionID, mainSceneMissionStocks);

        // News is generated after the stocks are set, and OpenMarket later raises it into the
        // market.
        MarketController.Instance.GenerateDailyNews(UserDataController.Instance.Data.SessionID, MissionController.Instance, TimeController.Instance.CurrentGameWorldTime);
    }

    /// Goes to first tutorial.
    public void FirstTutorial()
	{
		TutorialController.Instance.EnterTutorialIfNotAlreadyTaken("IntroTutorial1");
	}
	
	/// Opens the market.
	public void OpenMarket()
	{
        // Time is paused on open, so the office is idle until the player enters trading.
        IngameBadgeNumberController.Instance.UpdateAmount();
        OfficeWorldUIController.Instance.MarketsOpen();

        TimeController.Instance.SetRealTimeUpdateDuration(RealTimeUpdateDuration.Paused);

		FacadeController.Instance.ShowUpToCurrentlyUnlockedFloor(1f);
		ScrollController.Instance.EnableScrolling(true);

		// Until IntroTutorial3 is taken, only the tutorial starts: the market does not open and no
		// customers arrive that day.
		if (!TutorialController.Instance.HasTutorialBeenTaken("IntroTutorial3"))
		{
			TutorialController.Instance.EnterTutorialIfNotAlreadyTaken("IntroTutorial3");
		}
		else
		{
			MarketController.Instance.OpenMarket(UserDataController.Instance.Data.SessionID, TimeController.Instance.CurrentGameWorldTime);
			
			this.StartCoroutine(OfficeWorld.CustomerSpawner.Instance.Arrivals());

			if (this.OnAnalystsArrive != null)
			{
				this.OnAnalystsArrive();
			}

            // turn on corporate customers texts for main scene
            ConversionActivator.Instance.Activate();
        }
	}

    /// Customers departure.
    public void CustomersDepart()
    {
		this.StartCoroutine(OfficeWorld.CustomerSpawner.Instance.Departures());
    }

	/// Closes the market.
	public void CloseMarket()
    {        
        // The trading session is closed before the market.
        TradingSessionController.Instance.MarketClose();
        MarketController.Instance.CloseMarket(UserDataController.Instance.Data.SessionID);

        if (this.OnAnalystsLeave != null)
        {
            this.OnAnalystsLeave();
        }

        // The saved player date moves forward one day at every close, before the market data is
        // saved.
        UserDataController.Instance.Data.DateTime = UserDataController.Instance.Data.DateTime.AddDays(1);

        BackEndMarketDataSaver.Instance.Save();
    }

    /// Ends the day.
	public void DayEnd()
	{
		// Ending the day only removes customers; the date moved forward in CloseMarket.
		OfficeWorldCustomersController.Instance.StopAndDeactivateAllCustomers();
	}
	#endregion
}
