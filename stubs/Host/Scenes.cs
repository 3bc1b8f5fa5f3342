// The scene table of the host: for each scene, the objects, names, tags, components, inspector
// fields and button wiring that the game's scripts look up, built in code as the engine would
// on loading that scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static readonly string[] Languages = { "English", "French", "Dutch", "Portuguese", "Spanish", "Polish", "Russian", "German", "Romanian", "Turkish", "Danish" };

	public static void Register()
	{
		Engine.Scenes["Splash"] = Splash;
		Engine.Scenes["MainMenu"] = MainMenu;
		Engine.Scenes["SelectionScene"] = SelectionScene;
		Engine.Scenes["path"] = PathScene;
		Engine.Scenes["GamePlay"] = GamePlay;
		Engine.Scenes["ELNONOR_Promotion_Handler"] = Promotion;
		Engine.Scenes["GameOver"] = GameOverScene;
		Engine.Scenes["ExitPromo"] = () => New("ExitPromo").AddComponent<ExitPromo>();
		Engine.Scenes["SoundPopup"] = () => New("SoundPopup").AddComponent<SoundPopup>();
		Engine.Scenes["ElnonorLoadScene"] = () => New("ElnonorLoadScene").AddComponent<ElnonorLoadScene>();
	}

	static GameObject New(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	static Sprite Art(string path)
	{
		Texture2D t = Resources.Load<Texture2D>(path);
		return t == null ? null : Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
	}

	static Image Picture(string name, GameObject parent, string art = null, string tag = null)
	{
		Image image = New(name, parent, tag).AddComponent<Image>();
		if (art != null) image.sprite = Art(art);
		return image;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = New(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Unity's Button offers onClick as an event that takes listeners; this stub's button holds one
	/// assignable delegate, so setting it replaces any earlier handler.
	/// </summary>
	static Button Button(string name, GameObject parent, Action onClick, float x = 0)
	{
		GameObject go = New(name, parent);
		go.transform.localPosition = new Vector3(x, 0, 0);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		button.OnClick = onClick;
		return button;
	}

	/// <summary>
	/// Unity gives AudioClip no public constructor and makes clips with AudioClip.Create; here a
	/// clip is made with new and gets only a name.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static AudioSource Music(string tag, string clip)
	{
		GameObject go = New(tag, null, tag);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(clip);
		return source;
	}

	static void Splash()
	{
		New("SplashScene").AddComponent<SplashScene>();
		New("LanguageLoader").AddComponent<LanguageLoader>();
		New("textureloadertag", null, "textureloadertag").AddComponent<TextureLoader>();
		New("ZneGifLoader", null, "ZneGifLoader").AddComponent<ZneGifLoader>();
	}

	static void MainMenu()
	{
		GameObject dialog = New("ElnonorExitEntryDialog");
		ElnonorStartExitDlgHandler startExit = dialog.AddComponent<ElnonorStartExitDlgHandler>();
		Picture("startExitDlgImage", dialog);
		Picture("ElnonorAdsImage", dialog, null, "elnonor_ads_image_tag");
		Button("AdButton", dialog, () => startExit.buttonClicked(1));
		Button("YesButton", dialog, () => startExit.buttonClicked(2));
		Button("NoButton", dialog, () => startExit.buttonClicked(3));

		GameObject menuObject = New("MainMenu");
		menuObject.AddComponent<BannerAddImp>();
		menuObject.AddComponent<MainMenuButtonHandler>();
		Mainmenu menu = menuObject.AddComponent<Mainmenu>();
		// The serialized private field that Unity would fill from the scene file is written by
		// reflection through Engine.SetField after the component is added.
		Engine.SetField(Music("MainMenuAudioPlayer", "engine_idle").gameObject.AddComponent<MainMenuAudioPlayer>(), "_mClips", new[] { Clip("engine_idle"), Clip("engine_start") });
		Engine.SetField(Music("MainMenuAudioPlayer1", "menu_music").gameObject.AddComponent<MainMenuAudioPlayer>(), "_mClips", new[] { Clip("menu_music") });
		New("CarAtMainMenu").AddComponent<Animator>();
		string[] buttons = { "PlayButton", "StoreButton", "ScoreButton", "AboutButton", "HelpButton", "LikeButton", "ShareButton", "soundButtonMainMenu" };
		for (int i = 0; i < buttons.Length; i++)
		{
			int id = i + 1;
			Button(buttons[i], menuObject, () => menu.ButtonClicked(id));
		}
		Button("LanguageSelector", menuObject, LanguageSelectionDlg.showCountryListDialog).image.sprite = Art("ElnonorAdsDialog/CountrySelectionDialog/" + LanguageLoader.getCountryName());

		GameObject rateUs = New("RateUsCanvas");
		RateUsHandler rateUsHandler = rateUs.AddComponent<RateUsHandler>();
		for (int i = 1; i <= 5; i++)
		{
			int star = i;
			Button("Star" + i, rateUs, () => rateUsHandler.HandleRateUsDialog(star));
		}
		Button("FeedbackButton", rateUs, () => rateUsHandler.HandleRateUsDialog((int)RateUsHandler.ERateUsHandler.EFeedack));
		Button("RemindLaterButton", rateUs, () => rateUsHandler.HandleRateUsDialog((int)RateUsHandler.ERateUsHandler.ERemindMeLater));

		GameObject aboutHelp = New("ShowHelpAboutCanvas");
		AboutHelpCanvas aboutHelpCanvas = aboutHelp.AddComponent<AboutHelpCanvas>();
		Picture("AboutHelpCanvas", aboutHelp);
		Button("AboutMailButton", aboutHelp, () => aboutHelpCanvas.ButtonClicked(1));

		GameObject board = New("LeaderBoardDlg");
		board.AddComponent<ScoreModuleHandler>();
		Label("leaderboardemptytext", board, "Leaderboard is empty");
		GameObject rows = New("CountryListViewPort", board);
		for (int l = 1; l <= 10; l++)
		{
			GameObject row = New("ScoreBoardPlayer" + l, rows);
			row.AddComponent<Image>();
			Label("PlayerName" + l, row);
			Label("PlayerCountry" + l, row);
			Label("PlayerScore" + l, row);
			Picture("PlayerFlag" + l, row);
		}

		GameObject languages = New("LanguageSelectDialog");
		LanguageSelectionDlg languageDialog = languages.AddComponent<LanguageSelectionDlg>();
		GameObject content = New("LanguagePanelContent", languages);
		for (int i = 0; i < Languages.Length; i++)
		{
			int index = i;
			Label("Label" + Languages[i], Button(Languages[i] + "Button", content, () => languageDialog.languageSelected(index)).gameObject, Languages[i]);
		}
		Button("LanguageCancelButton", languages, languageDialog.cancelDialogFromDialog);

		New("RateUsDropDown").AddComponent<RateUsDropDown>();
		New("ElnonorAuthentication").AddComponent<Elnonor_Authentication>();
	}

	/// <summary>The carousel of the car or route selection: ten items with lock and price overlays.</summary>
	static ScrollRectSnap Carousel(string item, Action select, Button freeUnlock1, Button freeUnlock2, out Button[] locks, out Button[] prices)
	{
		GameObject panel = New("Panel");
		Button[] items = new Button[10];
		locks = new Button[10];
		prices = new Button[10];
		for (int i = 0; i < 10; i++)
		{
			items[i] = Button(item + (i + 1), panel, select, i * 250);
			locks[i] = Button(item + "Lock" + (i + 1), panel, select, i * 250);
			prices[i] = Button(item + "Price" + (i + 1), panel, null, i * 250);
			Label("PriceText", prices[i].gameObject, GameModel._mRequiredCoin[i].ToString());
		}
		ScrollRectSnap snap = New("ScrollRectSnap").AddComponent<ScrollRectSnap>();
		snap.Panel = panel.GetComponent<RectTransform>();
		snap.bttn = items;
		snap.LockBttn = locks;
		snap.RateBttn = prices;
		snap.FreeUnlock1 = freeUnlock1;
		snap.FreeUnlock2 = freeUnlock2;
		snap.Center = New("Center").GetComponent<RectTransform>();
		return snap;
	}

	static void SelectionScene()
	{
		Music("AudioPlayer", "selection_music").gameObject.AddComponent<AudioPlayer1>();
		GameObject selectionObject = New("Selection");
		selectionObject.AddComponent<AudioSource>();
		selectionObject.AddComponent<BannerAddImp>();
		Slection selection = selectionObject.AddComponent<Slection>();
		Engine.SetField(selection, "_mCarSounds", Enumerable.Range(1, 10).Select(i => Clip("car" + i)).ToArray());
		Engine.SetField(selection, "_GuiSkin", new GUISkin());
		selection.FreeUnlock = Button("FreeUnlockButton", selectionObject, selection.FreeUnlockClicked);
		selection.FreeUnlock1 = Button("FreeUnlockButton2", selectionObject, selection.FreeUnlockClicked2);
		Carousel("Car", selection.SelectCar, selection.FreeUnlock, selection.FreeUnlock1, out selection.LockBttn, out selection.CarRate);
		New("CheckUnlockVisibility").AddComponent<CheckUnlockVisibility>();
	}

	static void PathScene()
	{
		Music("AudioPlayer", "selection_music").gameObject.AddComponent<AudioPlayer1>();
		GameObject pathObject = New("PathSelection");
		pathObject.AddComponent<BannerAddImp>();
		PathSelection path = pathObject.AddComponent<PathSelection>();
		Engine.SetField(path, "_GuiSkin", new GUISkin());
		path.FreeUnlock = Button("FreeUnlockButton", pathObject, path.FreeUnlockClicked);
		path.FreeUnlock1 = Button("FreeUnlockButton2", pathObject, path.FreeUnlockClicked2);
		Carousel("Path", path.SelectPath, path.FreeUnlock, path.FreeUnlock1, out path.LockBttn, out path.PathRate);
		New("CheckUnlockVisibility").AddComponent<CheckUnlockVisibility>();
		// After the route selection, so that Escape on the help closes it last.
		GameObject help = New("GamePlayHelp");
		GamePlayHelp gamePlayHelp = help.AddComponent<GamePlayHelp>();
		Button("CloseHelpButton", help, gamePlayHelp.CloseHelp);
	}

	static void GamePlay()
	{
		New("GameModel").AddComponent<GameModel>();
		New("GameManager").AddComponent<GameManager>();
		New("GamePlayHandler").AddComponent<GamePlayHandler>();
		GameObject cam = New("MainCamera", null, "MainCamera");
		cam.AddComponent<Camera>();
		New("CarBody", null, "CarBody");
		GameObject[] pieces = new GameObject[93];
		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i] = Engine.NewPrefab("Track" + i);
			pieces[i].tag = "Track";
			pieces[i].AddComponent<Track>();
		}
		GameObject road = New("TrackCollection");
		road.AddComponent<AudioSource>();
		TrackCollection tracks = road.AddComponent<TrackCollection>();
		Engine.SetField(tracks, "_playerTrack", pieces);
		Engine.SetField(tracks, "_BackGroundSound", Enumerable.Range(1, 4).Select(i => Clip("route_music" + i)).ToArray());
		tracks._CameraTransfrom = cam.transform;

		GameObject background = New("Background");
		background.AddComponent<Renderer>();
		background.AddComponent<scroll>().mCity = New("City");
		foreach (string wheel in new[] { "WheelFront", "WheelBack" })
		{
			GameObject w = New(wheel);
			w.AddComponent<Rigidbody2D>();
			w.AddComponent<WheelJump>();
		}
		New("Galaxy").AddComponent<galaxyrotation>();
		New("Ground", null, "Path").AddComponent<poolpath>();
		New("Rock");

		GameObject pause = New("GamePauseDialog");
		GamePauseHandler pauseHandler = pause.AddComponent<GamePauseHandler>();
		Label("game_pause_title", pause);
		Picture("advertisement", pause);
		string[] pauseButtons = { "PauseAdButton", "PauseBackButton", "ResumeButton", "PlayAgainButton" };
		for (int i = 0; i < pauseButtons.Length; i++)
		{
			int key = i + 1;
			Button(pauseButtons[i], pause, () => pauseHandler.HandleGamePauseEvents(key));
		}

		GameObject over = New("GameOverDialog");
		GameOverHandler overHandler = over.AddComponent<GameOverHandler>();
		foreach (string label in new[] { "game_over_title", "local_top_score_name", "local_top_score", "local_current_score", "global_top_score_name", "global_player_country", "global_top_score" })
			Label(label, over);
		Button("SubmitGameOverButton", over, () => overHandler.HandleGameOverDialogEvent(1));
		Button("nextLevelGameOverDlg", over, () => overHandler.HandleGameOverDialogEvent(2));
		Button("ReplayGameOverButton", over, () => overHandler.HandleGameOverDialogEvent(3));
	}

	static void Promotion()
	{
		New("Loading").AddComponent<Loading>();
		New("PromotionHandler").AddComponent<ELNONOR_PromotionHandler>();
	}

	static void GameOverScene()
	{
		Music("AudioPlayer", "selection_music").gameObject.AddComponent<AudioPlayer1>();
		GameObject screen = New("GameOver");
		screen.AddComponent<AddFullFrame>();
		screen.AddComponent<BannerAddImp>();
		screen.AddComponent<GameOver>();

		GameObject submit = New("SubmitScoreDlg");
		SubmitScoreHandler handler = submit.AddComponent<SubmitScoreHandler>();
		New("SubmitScoreDlgID", submit);
		foreach (string label in new[] { "title_submit_score", "Placeholder_playerName", "placeholder_country_name", "submit_score", "cancel_score" })
			Label(label, submit);
		New("PlayerNameField", submit).AddComponent<InputField>();
		New("CountryNameField", submit).AddComponent<InputField>();
		Button("SubmitButton", submit, () => handler.buttonClicked(1));
		Button("CancelButton", submit, () => handler.buttonClicked(2));
		Button("CountryButton", submit, () => handler.buttonClicked(3));
	}
}
