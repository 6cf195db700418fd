/*
 * Holds the match score: killing innocents adds terror until the limit hands the win to the
 * terrorist side, while killing the terrorist hands it to the counter-terrorist side.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game: MonoBehaviour {

    public float terror;
    public string winner;
    public Text score;
    public float terrorOnKillInnocent = 100;
    public float terrorLimit = 1000;

    void Start()
    {
        terror = 0;
        winner = string.Empty;
        score.text = "0";
    }

    public void SetWinner(string w)
    {
        winner = w;
        // The text label shows the terror total or, once a side has won, the winner.
        score.text = winner + " Wins";
    }

    public void AddTerror(float t)
    {
        terror += t;

        score.text = terror.ToString();

        // At the defaults, ten innocent kills of 100 each reach the 1000 limit.
        if (terror >= terrorLimit)
            SetWinner("Terrorist");
        
    }

    public void KilledSuspect(bool wasTerrorist)
    {
        if (wasTerrorist)
            SetWinner("Counter-Terrorist");
        else
            AddTerror(terrorOnKillInnocent);
    }
}
