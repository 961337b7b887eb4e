/*
 * Builds the help screen for the game named in the static gameFile. It loads that game's rules
 * text from resources, sets up a SolGame from it, and shows the title in Text_Title. It then
 * writes rich-text sections for the objective, foundations, tableau, free cells, reserves and
 * talon. _ruleToText turns a ruleset's flags into each rule sentence, and LoadText puts the result
 * into HelpText and recalculates the Content layout. If the resource is missing, nothing is
 * changed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SolitaireEngine;

public class HelpComponent : MonoBehaviour
{
	public static string gameFile = string.Empty;
	public static string gameTitle = string.Empty;

	// Use this for initialization
	void Start ()
	{
		LoadGameHelp();
	}

	/// <summary>
	/// Returns a fragment that starts with a space and follows "are built" or "are". With the
	/// ascending and same-suit flags set it gives " in ascending order, and in the same suits."
	/// </summary>
	private string _ruleToText(Ruleset rule)
	{
		string remark = string.Empty;
		List<string> remarks = new List<string>();

		// Descend or Ascend
		if (rule.ascending)
		{
			remark += " in ascending order";
		}
		else if (rule.descending)
		{
			remark += " in descending order";
		}
		else if (rule.ascendingOrDescending)
		{
			remark += " in ascending or descending order";
		}
		if (remark != string.Empty)
		{
			remarks.Add(remark);
			remark = string.Empty;
		}

		// Suits
		if (rule.sameSuit)
		{
			remark += " in the same suits";
		}
		else if (rule.alternateColor)
		{
			remark += " in alternating color";
		}
		else if (rule.sameColor)
		{
			remark += " in the same color";
		}
		if (remark!=string.Empty)
		{
			remarks.Add(remark);
			remark = string.Empty;
		}

		// Rank
		if (rule.sameRank)
		{
			remark += " in the same rank";
		}
		if (remark!=string.Empty)
		{
			remarks.Add(remark);
			remark = string.Empty;
		}
		string ruleText = string.Empty;
		for (int i=0; i<remarks.Count; i++)
		{
			if (ruleText != string.Empty)
			{
				ruleText += ",";
				// Only the last remark gets "and" after its comma, so three remarks read "a, b,
				// and c".
				if (i==remarks.Count-1)
				{
					ruleText += " and";
				}
			}
			ruleText += remarks[i];
		}
		if (ruleText != string.Empty)
		{
			ruleText += ".";
		}
		// Sequence length.
		if (rule.totalCards == 13)
		{
			ruleText += " A pile must be built as one complete column.";
		}
		if (rule.entireColumn)
		{
			ruleText += " A pile must be moved as one complete column.";
		}
		// Start cards
		remark = string.Empty;
		// The start-card sentence is appended even when no flag phrase came before it, so the
		// result can start with this sentence.
		if (rule.startKing) {
			remark = "An empty pile must be started with a king.";
		} else if (rule.startAce) {
			remark = "An empty pile must be started with an ace.";
		} else if (rule.startBaseCard) {
			remark = "The pile is started with a base card.";
		}
		if (remark != string.Empty)
		{
			ruleText += " " + remark;
		}
		return ruleText;
	}

	private void LoadGameHelp()
	{
		string gameFile = HelpComponent.gameFile;
		// The ".txt" extension is dropped because Resources.Load takes paths without extensions.
		TextAsset textAsset = Resources.Load<TextAsset>("games/" + gameFile.Replace(".txt", string.Empty));
		if (textAsset == null)
		{
			return;
		}
		SolGame game = new SolGame();
		game.LoadText(textAsset.text);
		game.NewGame(0);

		HelpComponent.gameTitle = game.title;
		
		UnityEngine.UI.Text uiComponent = GameObject.Find("Text_Title").GetComponent<UnityEngine.UI.Text>();
		uiComponent.text = gameTitle;

		string helpText = string.Empty;
		string objective = string.Empty;
		List<Foundation> foundations = game.FindStacks<Foundation>();
		if (foundations.Count > 0)
		{
			// Only the first foundation is checked. A positive win total gives the foundation
			// objective; otherwise the waste-pile objective below is used.
			if (foundations[0].winRule.totalCards > 0)
			{
				objective = "The objective is to move all the cards to the foundations.";
			}
		}
		if (objective == string.Empty)
		{
			objective = "The objective is to move all the cards to the waste pile.";
		}
		helpText += "<b>Objective</b>\n" + objective;
		helpText += "\n\n";

		// Foundations help text //
		if (foundations.Count > 0)
		{
			helpText += "<b>Foundations</b>\n";
			// Only the first foundation's and the first tableau's rules are described, as if all
			// stacks of a kind shared them.
			string rule = _ruleToText(foundations[0].buildRule);
			if (rule != string.Empty)
			{
				helpText += "Foundations are built" + rule;
			}
			helpText += "\n\n";
		}

		// Tableaus help text //
		List<Tableau> tableaus = game.FindStacks<Tableau>();
		if (tableaus.Count > 0)
		{
			helpText += "<b>Tableau</b>\n";
			string rule = _ruleToText(tableaus[0].buildRule);
			if (rule != string.Empty)
			{
				helpText += "Tableau are built" + rule;
			}
			rule = _ruleToText(tableaus[0].moveRule);
			if (rule != string.Empty)
			{
				helpText += "\nCards may be played when they are" + rule;
			}
			helpText += "\n\n";
		}
		List<Freecell> freecells = game.FindStacks<Freecell>();
		if (freecells.Count > 0)
		{
			helpText += "<b>Freecell</b>\n";
			helpText += "A card may be played in a free cell.";
			helpText += "\n\n";
		}
		List<Reserve> reserves = game.FindStacks<Reserve>();
		if (reserves.Count > 0)
		{
			helpText += "<b>Reserve</b>\n";
			helpText += "Cards at the reserved pile may be played.";
			helpText += "\n\n";
		}

		// Talon help text //
		Talon talon = game.FindStack<Talon>();
		// The talon section appears only when the talon holds cards. It adds a plural "s" when
		// more than one card is dealt, and the tableau wording when the talon has more than one
		// attachment.
		if (talon != null && talon.Count > 0)
		{
			helpText += "<b>Talon</b>\n";
			helpText += "The talon deals " + talon.dealCount + " card";
			if (talon.dealCount > 1)
			{
				helpText += "s";
			}
			if (talon.attachments.Count > 1)
			{
				helpText += " to each the tableaus";
			}
			helpText += ".";
			if (talon.dealRule.noEmptyLinks)
			{
				helpText += " A deal is only allowed when there are no empty piles on the table.";
			}
			// The redeal sentence is left out when maxRedeals is zero or negative.
			if (talon.maxRedeals > 0)
			{
				helpText += " " + talon.maxRedeals + " redeals are allowed.";
			}
			helpText += "\n\n";
		}

		LoadText(helpText);
	}

	private void LoadText(string text)
	{
		GameObject gameObject = GameObject.Find("HelpText");
		UnityEngine.UI.Text uiComponent = gameObject.GetComponent<UnityEngine.UI.Text>();

		uiComponent.text = text;

		GameObject content = GameObject.Find("Content");
		UnityEngine.UI.VerticalLayoutGroup componentLayout = content.GetComponent<UnityEngine.UI.VerticalLayoutGroup>();
		componentLayout.CalculateLayoutInputVertical();
	}
}
