/*
 * Extends the base manoeuvre button with a selection border and three small medal markers.
 * UpdateState first applies the base state. For an available figure, it then scans the
 * playAsCollection strings of the maneuvers for numbered entries and shows a marker for each group
 * it finds. A marker is opaque when its PlayerPrefs flag is 1 and faded otherwise.
 */
using UnityEngine;

public class PAN_AirshowManovraButton : AirshowManovraButton {

	public UIWidget SelectBorder;

    public GameObject medals, miniMedals;
    UISprite lineaDavantiSprite;
    UISprite rombettoSprite;
    UISprite solistaSprite;

    void Awake()
    {
        // The three marker sprites are looked up by child name under miniMedals; if a child is
        // missing, Find returns null and the GetComponent call throws.
        lineaDavantiSprite = miniMedals.transform.Find("LineaDavantiSprite").GetComponent<UISprite>();
        rombettoSprite = miniMedals.transform.Find("RombettoSprite").GetComponent<UISprite>();
        solistaSprite = miniMedals.transform.Find("SolistaSprite").GetComponent<UISprite>();
    }


	override public void UpdateState(bool selected)
	{
		base.UpdateState(selected);
        background.color = IsAvailable ? Color.white : Color.white;     // Questo codice è assurdo...
        // The number turns green when the figure is included and otherwise takes the background
        // colour.
        numberLabel.color = (isIncluded) ? Color.green : background.color;

		SelectBorder.color = selected ? Color.green : Color.clear;

        if (IsAvailable)
        {
            // Check if there are figures that can be played "as" something
            bool hasLineariFrecce = false;
            bool hasRombo = false;
            bool hasSolista = false;

            // Check Frecce 1-5 for LINE
            for (int i = 1; i <= 5; ++i)
            {
                // Contains is a plain substring test. A collection "3;10;" sets hasLineariFrecce
                // at i = 3 and, further down, hasSolista, but leaves hasRombo false. The flag in
                // the loop condition ends the search at the first match.
                for (int j = 0; !hasLineariFrecce && j < figure.Maneuvers.Length; ++j)
                {
                    Maneuver man = figure.Maneuvers[j];
                    if (man.playAsCollection.Contains(i + ";"))
                        hasLineariFrecce = true;
                }
            }

            // Check gruppo 6-9 for SQUADRON
            for (int i = 6; i <= 9; ++i)
            {
                for (int j = 0; !hasRombo && j < figure.Maneuvers.Length; ++j)
                {
                    Maneuver man = figure.Maneuvers[j];
                    if (man.playAsCollection.Contains(i + ";"))
                        hasRombo = true;
                }
            }

            // Check solista 10 for SOLIST
            for (int i = 0; !hasSolista && i < figure.Maneuvers.Length; ++i)
            {
                Maneuver man = figure.Maneuvers[i];
                if (man.playAsCollection.Contains("10;"))
                    hasSolista = true;
            }

            // Print results in the medal UI
            if (hasLineariFrecce)
            {
                lineaDavantiSprite.gameObject.SetActive(true);
                // The key joins the figure name with a group suffix. A stored 1 gives the full
                // colour; any other value, or no key, gives the same colour at reduced alpha.
                lineaDavantiSprite.color = PlayerPrefs.GetInt(figure.name + "BA_C130", 0) == 1 ? new Color(0.11372549f, 0.2509804f, 0.32941177f) : new Color(0.11372549f, 0.2509804f, 0.32941177f, 0.24705882f);
            }
            else
                lineaDavantiSprite.gameObject.SetActive(false);

            if (hasRombo)
            {
                rombettoSprite.gameObject.SetActive(true);
                rombettoSprite.color = PlayerPrefs.GetInt(figure.name + "BA_SQUADRON", 0) == 1 ? new Color(0.11372549f, 0.2509804f, 0.32941177f) : new Color(0.11372549f, 0.2509804f, 0.32941177f, 0.24705882f);
            }
            else
                rombettoSprite.gameObject.SetActive(false);
            
            if (hasSolista)
            {
                solistaSprite.gameObject.SetActive(true);
                solistaSprite.color = PlayerPrefs.GetInt(figure.name + "BA_SOLIST", 0) == 1 ? new Color(0.11372549f, 0.2509804f, 0.32941177f) : new Color(0.11372549f, 0.2509804f, 0.32941177f, 0.24705882f);
            }
            else
                solistaSprite.gameObject.SetActive(false);
        }
        else
        {
            // An unavailable figure hides every marker, whatever its maneuvers hold.
            lineaDavantiSprite.gameObject.SetActive(false);
            rombettoSprite.gameObject.SetActive(false);
            solistaSprite.gameObject.SetActive(false);
        }
    }
}
