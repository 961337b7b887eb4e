/*
 * Lists solitaire games for selection. Start reads tab-separated file, title and type lines from a
 * text resource. Filter builds one button per matching entry in the list for the current
 * orientation, and ShowTypes lists the distinct types as buttons that filter by type. Clicking a
 * game loads it into a preview solitaire with its favourite flag and win stats, and Play hands the
 * selection to ScenesComponent. Update rebuilds the list on resize, applies the empty filter on
 * its first frame, and reloads the preview when the title text is empty.
 */
using UnityEngine;
using System.Collections.Generic;

using SolitaireEngine;

using UnityEngine.UI;
using System.Linq;
public class SelectComponent : MonoBehaviour {
	/// <summary>
	/// One line of the game list; button holds the list entry made for it by the latest Filter, or
	/// null.
	/// </summary>
	class GameEntry {
		public string file;
		public string title;
		public string type;
		public GameObject button;
	}

	float screenWidth;
	float screenHeight;

	bool didFirstFilter = false;

	string currentFilter = string.Empty;

	GameObject scrollView_landscape;
	GameObject scrollView_portrait;

	StatsComponent statsComponent;

	string selected;
	List<string> types;
	List<GameEntry> gameEntries;
	Text text;
	Text stats;

	/// <summary>
	/// Relies on screenWidth and screenHeight cached by Recalculate; a square screen picks the
	/// landscape list.
	/// </summary>
	GameObject FindChild(string name){

		if(screenWidth < screenHeight){
			name = name.Replace("GameList","GameList_portrait");
		}else{
			name = name.Replace("GameList","GameList_landscape");
		}

		return GameObject.Find(name);
	}

	void Start () {
		{
			ScenesComponent scenes = GetComponent<ScenesComponent>();
			scenes.SetCurrentScene("Scenes/SelectScene");
		}

		scrollView_landscape = GameObject.Find("ScrollView_landscape");
		scrollView_portrait = GameObject.Find("ScrollView_portrait");

		statsComponent = this.gameObject.GetComponent<StatsComponent>();
		if(statsComponent == null){
			statsComponent = this.gameObject.AddComponent<StatsComponent>();
		}

		gameEntries = new List<GameEntry>();

		this.types = new List<string>();	
		TextAsset ta = Resources.Load<TextAsset>("games/list");

		if(ta == null) return;

		List<string> types = new List<string>();
		string[] list = ta.text.Split('\n');
		// Sorting whole lines orders entries by file name first. Lines without exactly three
		// tab-separated fields, such as a trailing empty line, are skipped.
		list = list.OrderBy(x => x).ToArray();

		foreach(string s in list){
			string[] parts = s.Split('\t');
			if(parts.Length != 3) continue;
			GameEntry ge = new GameEntry();
			ge.file = parts[0];
			ge.title = parts[1];
			ge.type = parts[2];
			gameEntries.Add(ge);
			types.Add(ge.type);
		}
		// Types keep their order of first appearance in the sorted list.
		this.types = types.Distinct().ToList();

		Recalculate();
	}

	public void LoadGame(string game, string title)
	{
		HelpComponent.gameFile = game;

		SolitaireComponent solitaire = GameObject.Find("SolitairePreview").GetComponent<SolitaireComponent>();
		solitaire.LoadGame(game);
		solitaire.NewGame(1);
		solitaire.CreateSprites();

		text.text = title;

		selected = game;

		// Favourites are keyed by the game file with ".txt" removed plus ".favorite".
		bool isFavorite = (PlayerPrefs.GetInt(solitaire.gameFile.Replace(".txt",string.Empty) + ".favorite",0) != 0);

		Utility.Log("load game:" + game + "(" + isFavorite + ")");
		Toggle toggle = GameObject.Find("ToggleFavorite").GetComponent<Toggle>();
		toggle.isOn = isFavorite;
		Image image = toggle.GetComponentsInChildren<Image>()[1];
		image.enabled = toggle.isOn;


		if(stats){
			if(statsComponent){
				int total = statsComponent.GetGamesPlayed(game);
				if(total > 0){
					int won = statsComponent.GetGamesWon(game);
					// Integer truncation: 2 won of 3 gives 66%. A total of 0 clears the text
					// instead of dividing by zero.
					int ratio = (int)((100f * won) / total);
					string s = string.Empty;
					s += "won ";
					s += won;
					s += " of ";
					s += total;
					s += " (" + ratio + "%)";
					stats.text = s;
				}else{
					stats.text = string.Empty;
				}
			}
		}
	}

	public void ToggleFavorite()
	{
		Toggle toggle = GameObject.Find("ToggleFavorite").GetComponent<Toggle>();
		string f = selected;
		// With no clicked entry, the preview's loaded game file is used.
		if(f == null){
			SolitaireComponent solitaire = GameObject.Find("SolitairePreview").GetComponent<SolitaireComponent>();
			f = solitaire.gameFile;
		}
		PlayerPrefs.SetInt(f.Replace(".txt",string.Empty) + ".favorite",toggle.isOn?1:0);

		Image image = toggle.GetComponentsInChildren<Image>()[1];
		image.enabled = toggle.isOn;
	}

	public void Play()
	{
		ScenesComponent scenes = GetComponentInParent<ScenesComponent>();
		if(selected == null){
			SolitaireComponent solitaire = GameObject.Find("SolitairePreview").GetComponent<SolitaireComponent>();
			selected = solitaire.gameFile;
		}
		scenes.SwitchToGame(selected);
	}
		
	void Recalculate()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		text = GameObject.Find("PreviewTitle").GetComponent<Text>();
		if(GameObject.Find("GameStats")){
			stats = GameObject.Find("GameStats").GetComponent<Text>();
		}

		// Landscape is used when width equals height, matching FindChild.
		scrollView_landscape.SetActive((screenWidth >= screenHeight));
		scrollView_portrait.SetActive(!scrollView_landscape.activeSelf);

		GameObject gameList = FindChild("GameList");
		RectTransform gameListRt = (RectTransform)gameList.transform;
		VerticalLayoutGroup layout = gameList.GetComponent<VerticalLayoutGroup>();

		float buttonHeight = 0;
		int numEntries = 0;
		for(int i = 0; i < gameList.transform.childCount; i++){
			Transform ct = gameList.transform.GetChild(i);
			Button button = ct.gameObject.GetComponent<Button>();
			// ClearItems disables buttons before Destroy, which completes only at the end of the
			// frame. Skipping disabled buttons therefore leaves out entries still waiting to be
			// removed.
			if(!button.enabled) continue;
			RectTransform ctRt = (RectTransform)button.transform;
			ctRt.pivot = Vector3.zero;
			// The height of the last counted button stands for all of them.
			buttonHeight = ctRt.rect.height;
			numEntries ++;
		}


		Vector2 s = gameListRt.sizeDelta;
		// One extra row is reserved: 10 buttons 30 high with spacing 5 give 11 * 35 = 385.
		s.y = (numEntries + 1) * (buttonHeight + layout.spacing);
		gameListRt.sizeDelta = s;
		layout.CalculateLayoutInputVertical();
	}

	void ClearItems(){
		GameObject gameList = FindChild("GameList");
		for(int i = 0; i < gameList.transform.childCount; i++){
			Transform ct = gameList.transform.GetChild(i);
			Button button = ct.gameObject.GetComponent<Button>();
			button.enabled = false;
			Destroy(ct.gameObject);
		}
	}

	public void Filter(string f)
	{
		// Stored unsplit so Update can rebuild the same view after a resize.
		currentFilter = f;

		GameObject gameList = FindChild("GameList");

		// f is either a kind alone or "kind\tparam". "favorites" keeps starred games, "type" keeps
		// games whose type equals param, and any other value, including empty, keeps all.
		string[] parts = f.Split('\t');
		string param = string.Empty;
		if(parts.Length > 1){
			f = parts[0];
			param = parts[1];
		}

		ClearItems();

		foreach(GameEntry ge in gameEntries){
			ge.button = null;
			bool add = true;

			if(f == "favorites"){
				add = PlayerPrefs.GetInt(ge.file.Replace(".txt",string.Empty) + ".favorite",0) != 0;
			}

			if(f == "type"){
				add = ge.type == param;
			}

			if(!add) continue;


			GameObject listEntry = (GameObject) Instantiate(Resources.Load("Prefabs/SimpleButton",typeof(GameObject)));
			listEntry.transform.SetParent(gameList.transform);
			SimpleButton sb = listEntry.GetComponent<SimpleButton>();
			sb.SetText(ge.title);
			sb.GetButton().onClick.AddListener(delegate {
				LoadGame(ge.file,ge.title);
			});
			ge.button = listEntry;
		}

		RectTransform gameListRt = (RectTransform)gameList.transform;
		gameListRt.sizeDelta = Vector2.zero;

		VerticalLayoutGroup layout = gameList.GetComponent<VerticalLayoutGroup>();

		Recalculate();

		layout.CalculateLayoutInputVertical();
	}

	public void ShowTypes()
	{
		GameObject gameList = FindChild("GameList");
		ClearItems();
		// ShowTypes leaves currentFilter unchanged, so a resize replaces this type list with the
		// last Filter view.
		foreach(string type in this.types){
			GameObject listEntry = (GameObject) Instantiate(Resources.Load("Prefabs/SimpleButton",typeof(GameObject)));
			listEntry.transform.SetParent(gameList.transform);
			SimpleButton sb = listEntry.GetComponent<SimpleButton>();
			sb.SetText(type);
			sb.GetButton().onClick.AddListener(delegate {
				Filter("type\t" + type);
			});
		}

		RectTransform gameListRt = (RectTransform)gameList.transform;
		gameListRt.sizeDelta = Vector2.zero;

		VerticalLayoutGroup layout = gameList.GetComponent<VerticalLayoutGroup>();

		Recalculate();

		layout.CalculateLayoutInputVertical();
	}

	// Update is called once per frame
	void Update () {
		if(screenWidth != Screen.width || screenHeight != Screen.height){
			Recalculate();
			Filter(currentFilter);

			// Clearing the title makes the block below reload the preview into the new layout.
			text.text = string.Empty;
		}

		if(!didFirstFilter){
			didFirstFilter = true;
			Filter(string.Empty);
		}

		if(text.text.Length == 0){
			// set preview
			SolitaireComponent solitaire = GameObject.Find("SolitairePreview").GetComponent<SolitaireComponent>();
			GameObject previewArea = GameObject.Find("PreviewArea");
			solitaire.previewArea = previewArea.GetComponent<Image>();

			// In portrait the preview solitaire gets no preview area.
			if(screenWidth < screenHeight){
				solitaire.previewArea = null;
			}
			{
				string g = HelpComponent.gameFile;
				if(g == string.Empty) g = solitaire.gameFile;

				string t = HelpComponent.gameTitle;
				if(t == string.Empty) t = solitaire.game.title;

				// The "-" fallback keeps the title non-empty after LoadGame, so the preview is not
				// reloaded on every frame.
				if(t == string.Empty) t = "-";

				LoadGame(g,t);

				for(int i = 0; i < 100; i++){
					solitaire.UpdateSprites(false);
				}
			}
		}
	}
}
