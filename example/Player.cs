/*
 * Does Unity's part for the game: loads the scenes, runs the frames and turns typed commands into
 * the input Unity would deliver. After each command it runs frames until the screen is still (a
 * scene switch, a fade or a card animation done). Commands, one a line:
 *
 *   frames N             run N frames
 *   click NAME           click a button, named by its object or its text
 *   tap NAME             press the pointer on a card, release it a frame later
 *   drag NAME NAME       press on a card, move onto another card or pile and let go,
 *                        a frame apart
 *                        (a card is named by its notation, such as H7; #N is pile N's place)
 *   key K                press a key (A undo, B redo, C deal)
 *   dropdown NAME N      choose option N
 *   toggle NAME          flip a toggle
 *   screen W H           resize the screen
 *   seed N               seed the shuffle, for a repeatable deal
 *   show                 print what the screen holds
 *   quit                 end
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SolitaireEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player
{
    TextWriter output;
    string shownScene;

    public bool Done { get; private set; }

    public Player(TextWriter output)
    {
        this.output = output;
        PlayerLoop.Output = output;
        Scenes.Register();
        Screen.width = 1280;
        Screen.height = 720;
        SceneManager.LoadScene("Scenes/MenuScene");
        Settle();
    }

    public void Execute(string line)
    {
        string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "frames":
                    for (int i = int.Parse(w[1]); i > 0; i--)
                        PlayerLoop.RunFrame();
                    ReportScene();
                    return;
                case "click":
                    string name = line.Trim().Substring(5).Trim();
                    Button button = Object.FindObjectsOfType<Button>().Where(b => b.enabled)
                        .OrderBy(b => b.name == name ? 0 : 1)
                        .FirstOrDefault(b => b.name == name || b.GetComponentInChildren<Text>().text == name);
                    if (button == null) throw new ArgumentException("no button " + name);
                    button.onClick.Invoke();
                    break;
                case "tap":
                    PointerEventData tap = Press(CardObject(w[1]));
                    PlayerLoop.RunFrame();
                    Handler(tap).OnPointerUp(tap);
                    break;
                case "drag":
                    GameObject target = CardObject(w[2]);
                    PointerEventData drag = Press(CardObject(w[1]));
                    DragDropCardsComponent handler = Handler(drag);
                    PlayerLoop.RunFrame();
                    handler.OnBeginDrag(drag);
                    Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                    handler.OnDrag(drag);
                    PlayerLoop.RunFrame();
                    handler.OnPointerUp(drag);
                    handler.OnEndDrag(drag);
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                    break;
                case "dropdown":
                    Find<Dropdown>(w[1]).value = int.Parse(w[2]);
                    break;
                case "toggle":
                    Toggle toggle = Find<Toggle>(w[1]);
                    toggle.isOn = !toggle.isOn;
                    break;
                case "screen":
                    Screen.width = int.Parse(w[1]);
                    Screen.height = int.Parse(w[2]);
                    break;
                case "seed":
                    Rand.Instance.Reinitialise(int.Parse(w[1]));
                    return;
                case "show":
                    output.Write(Show());
                    return;
                case "quit":
                    Done = true;
                    return;
                default:
                    output.WriteLine("unknown command: " + w[0]);
                    return;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("cannot " + line.Trim() + ": " + e.Message);
            return;
        }
        catch (Exception e)
        {
            // As Unity's event system, a script's exception is reported and the game goes on.
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        Settle();
        Done = Done || Application.quitRequested;
    }

    static T Find<T>(string name) where T : Component
    {
        T found = Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
        if (found == null) throw new ArgumentException("no " + typeof(T).Name.ToLower() + " " + name);
        return found;
    }

    static SolitaireComponent Table()
    {
        SolitaireComponent table = Object.FindObjectsOfType<SolitaireComponent>().FirstOrDefault(s => !s.previewOnly);
        if (table == null) throw new ArgumentException("no game on this screen");
        return table;
    }

    /// <summary>
    /// The object of a card by its notation, a face-up one first, or of pile N's place for #N.
    /// </summary>
    static GameObject CardObject(string name)
    {
        SolGame game = Table().game;
        if (name.StartsWith("#")) return (GameObject)game.stacks[int.Parse(name.Substring(1))].gameObject;
        Card card = game.stacks.SelectMany(s => s.cards).Where(c => c.GetNotation() == name.ToUpper())
            .OrderBy(c => c.open ? 0 : 1).FirstOrDefault();
        if (card == null) throw new ArgumentException("no card " + name);
        return (GameObject)card.gameObject;
    }

    /// <summary>
    /// As Unity's event system: the pointer goes down over the card, and the first handler on it
    /// or above it gets the event, unless the camera's raycaster is off while cards move.
    /// </summary>
    static PointerEventData Press(GameObject card)
    {
        Physics2DRaycaster raycaster = Camera.main.GetComponent<Physics2DRaycaster>();
        if (raycaster != null && !raycaster.enabled) throw new ArgumentException("cards are moving");
        Input.mousePosition = Camera.main.WorldToScreenPoint(card.transform.position);
        PointerEventData data = new PointerEventData();
        data.hovered.Add(card);
        Handler(data).OnPointerDown(data);
        return data;
    }

    static DragDropCardsComponent Handler(PointerEventData data)
    {
        return data.hovered[0].GetComponentInParent<DragDropCardsComponent>();
    }

    void Settle()
    {
        string last = null;
        for (int frame = 0, still = 0; frame < 3000 && still < 20; frame++)
        {
            PlayerLoop.RunFrame();
            string now = State();
            still = now == last ? still + 1 : 0;
            last = now;
        }
        ReportScene();
    }

    /// <summary>
    /// What moves on the screen: sprites, their colours and the texts.
    /// </summary>
    static string State()
    {
        StringBuilder s = new StringBuilder(SceneManager.current);
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>())
            s.Append(r.transform.position.x.ToString("F3")).Append(r.transform.position.y.ToString("F3")).Append(r.color).Append(r.enabled);
        foreach (Text t in Object.FindObjectsOfType<Text>())
            s.Append(t.text);
        return s.ToString();
    }

    void ReportScene()
    {
        if (SceneManager.current == shownScene) return;
        shownScene = SceneManager.current;
        output.WriteLine("scene: " + shownScene);
    }

    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene: " + SceneManager.current);
        BackgroundComponent background = Camera.main.GetComponent<BackgroundComponent>();
        s.AppendLine("background: " + background.color);
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (t.GetComponentInParent<Button>() == null) s.AppendLine("text " + t.name + ": " + t.text);
        foreach (Button b in Object.FindObjectsOfType<Button>().Where(b => b.enabled))
            s.AppendLine("button " + b.name + ": " + b.GetComponentInChildren<Text>().text + ", width " + ((RectTransform)b.transform).sizeDelta.x);
        foreach (Dropdown d in Object.FindObjectsOfType<Dropdown>())
            s.AppendLine("dropdown " + d.name + ": " + d.value + " " + (d.value < d.options.Count ? d.options[d.value].text : string.Empty));
        foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
            s.AppendLine("toggle " + t.name + ": " + (t.isOn ? "on" : "off") + ", checkmark " + (t.GetComponentsInChildren<Image>()[1].enabled ? "shown" : "hidden"));
        foreach (Image i in Object.FindObjectsOfType<Image>())
            if (i.GetComponentInParent<Button>() == null && i.GetComponentInParent<Toggle>() == null)
                s.AppendLine("image " + i.name + ": " + i.color + (i.sprite != null ? " " + i.sprite.name : string.Empty) + (i.enabled ? string.Empty : " hidden"));
        foreach (string label in GUI.labels)
            s.AppendLine("label: " + label);
        foreach (SolitaireComponent table in Object.FindObjectsOfType<SolitaireComponent>())
            s.AppendLine("table " + table.name + ": " + table.game.title).Append(table.game.Print());
        if (CardComponent.SelectedInstance != null)
            s.AppendLine("selected: " + CardComponent.SelectedInstance.GetComponent<CardComponent>().card.GetNotation());
        GameObject hint = GameObject.Find("line");
        if (hint != null && hint.transform.childCount > 0)
        {
            CardComponent[] cards = Object.FindObjectsOfType<CardComponent>();
            Vector3 from = hint.transform.GetChild(0).position;
            Vector3 to = hint.transform.GetChild(hint.transform.childCount - 1).position;
            CardComponent start = cards.OrderBy(c => Vector3.Distance(c.transform.position, from)).ThenBy(c => c.card.IsValid() ? 0 : 1).First();
            CardComponent end = cards.OrderBy(c => Vector3.Distance(c.transform.position, to)).First();
            s.AppendLine("hint: " + start.card.GetNotation() + " -> pile " + end.stack.id + " (" + end.stack.GetType().Name + ")");
        }
        return s.ToString();
    }
}
