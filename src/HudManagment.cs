/*
 * Keeps one persistent HUD instance and writes game state into its UI. Awake keeps the first
 * instance across scene loads and destroys later copies. It gathers the child Text components of
 * six player panels and a par panel into arrays, then hides the HUD. SetEndScore reads
 * GameController.control.AllScore to fill that scoreboard with each player's per-hole result
 * against par, the par row and the totals. The remaining methods toggle panels and buttons and set
 * or clear labels for score, par, power and mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudManagment : MonoBehaviour {

	public Text Par;

	public Text Score;

    public GameObject player1panel;
    public GameObject player2panel;
    public GameObject player3panel;
    public GameObject player4panel;
    public GameObject player5panel;
    public GameObject player6panel;

    /// <summary>
    /// Filled in Awake with the six player panels in order; SetEndScore hides entries beyond the
    /// player count.
    /// </summary>
    public GameObject[] panels = new GameObject[6];

    public GameObject ParPanel;

    public GameObject GoToMainMenuPanel;

    public GameObject GameHud;

    public Text WinText;

    public Text TutorialText;

    public Text TutorialSecondText;

    public Text ChooseColorText;

    public Selectable ShowMoveButton;

    public Selectable EndTryRunButton;

    public GameObject EndLevelPanel;
 
    public GameObject Tryb;

    public Text Power;
    public Text Percent;

    public Text AP;

    public Text FPS;

    /// <summary>
    /// One Text array per player panel; index 0 is never written, hole j uses index j+1 and the
    /// total uses index 19.
    /// </summary>
    private PlayerTextContainer[] AllScoreText = new PlayerTextContainer[6];

    private PlayerTextContainer ParText = new PlayerTextContainer();
    
    public static HudManagment control;

    /// <summary>
    /// Running over/under-par totals, reset and rebuilt on every SetEndScore call.
    /// </summary>
    public int[] sumScore;

    public GameObject WorldButton;

    public GameObject NextTurnButton;

    void Awake()
    {
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }


        for (int i = 0; i < 6; i++)
        {
            AllScoreText[i] = new PlayerTextContainer();
            panels[i] = new GameObject();
        }

        ParText = new PlayerTextContainer();
        // GetComponentsInChildren without arguments skips inactive objects, so the end panel is
        // switched on while the arrays are collected and switched off again at 243.
        endPanelOn();
        AllScoreText[0].score = player1panel.GetComponentsInChildren<Text>();
        AllScoreText[1].score = player2panel.GetComponentsInChildren<Text>();
        AllScoreText[2].score = player3panel.GetComponentsInChildren<Text>();
        AllScoreText[3].score = player4panel.GetComponentsInChildren<Text>();
        AllScoreText[4].score = player5panel.GetComponentsInChildren<Text>();
        AllScoreText[5].score = player6panel.GetComponentsInChildren<Text>();
        
        ParText.score = ParPanel.GetComponentsInChildren<Text>();

        panels[0] = player1panel;
        panels[1] = player2panel;
        panels[2] = player3panel;
        panels[3] = player4panel;
        panels[4] = player5panel;
        panels[5] = player6panel;


        
        endPanelOff();
        // The HUD starts hidden, and the rest of the game turns it on when needed.
        gameObject.SetActive(false);
    }
    
	void Update () {
        
	}

    public void SetPar(int par)
    {
        this.Par.text = "Par - " + par;
    }

    public void SetScore(int score)
    {
     
            this.Score.text = "Score - " + score;
        
    }



    /// <summary>
    /// Rebuilds the whole scoreboard from scratch, so it can be called repeatedly. Each player
    /// panel needs Text children up to index 19.
    /// </summary>
    public void SetEndScore()
    {
        for(int i = 0; i < this.sumScore.Length; i++)
        {
            this.sumScore[i] = 0;
        }

        for (int i = 0; i < 6; i++)
        {
            if (i < GameController.control.numberOfPlayers)
            {
                for (int j = 0; j < GameController.control.AllScore.Count; j++)
                {
                    // Strokes minus par for that hole. For example, 6 on a par 4 writes "2" and
                    // adds 2 to that player's total.
                    int d = GameController.control.AllScore[j].score[i] - GameController.control.AllScore[j].holePar;
                    this.AllScoreText[i].score[j + 1].text = d.ToString();
                    sumScore[i] = sumScore[i] + d;
                }
            }
            else
            {
                // Panels for seats beyond numberOfPlayers are hidden, and their totals stay 0.
                panels[i].SetActive(false);
            }

        }

        for (int k = 0; k < GameController.control.AllScore.Count; k++)
        {
            this.ParText.score[k+1].text = GameController.control.AllScore[k].holePar.ToString();
        }

        // Totals are written only after at least one hole has been recorded.
        if (GameController.control.AllScore.Count > 0)
        {
            for (int j = 0; j < sumScore.Length; j++)
            {
                this.AllScoreText[j].score[19].text = sumScore[j].ToString();
            }
        }
   
        
    }

    public void endPanelOn()
    {
        EndLevelPanel.SetActive(true);
    }

    public void endPanelOff()
    {
        EndLevelPanel.SetActive(false);
    }

    public void OpenGoToMMPanel()
    {
        GoToMainMenuPanel.SetActive(true);
        GameHud.SetActive(false);

        // When ball colour choosing is on, the selectable coloured balls and their prompt are
        // hidden behind the menu; CloseGoToMMPanel shows them again.
        if(GameData.savedData.chooseBallsColor)
        {
            foreach(GameObject go in GameController.control.coloredBallsLeft)
            {
                go.SetActive(false);
            }

            ChooseColorText.text = string.Empty;
        }
    }

    public void CloseGoToMMPanel()
    {
        GoToMainMenuPanel.SetActive(false);
        GameHud.SetActive(true);

        if (GameData.savedData.chooseBallsColor)
        {
            foreach (GameObject go in GameController.control.coloredBallsLeft)
            {
                go.SetActive(true);
            }

            ChooseColorText.text = "Choose color:";
        }
    }

    /// <summary>
    /// Hides this HUD before handing control to GameController.EndGame.
    /// </summary>
    public void EndGame()
    {
        GoToMainMenuPanel.SetActive(false);
        gameObject.SetActive(false);
        GameController.control.EndGame();
    }

    public void ChangeTryb(string text)
    {
        bool wasGameNotActive = false;
        // The label goes into Tryb's text. If the HUD was inactive it is turned on with the menu
        // panel, and the menu panel is then closed again.
        if(!gameObject.activeSelf)
        {
            wasGameNotActive = true;
            gameObject.SetActive(true);
            GoToMainMenuPanel.SetActive(true);
        }
        Tryb.GetComponent<Text>().text = text;
        if(wasGameNotActive)
        GoToMainMenuPanel.SetActive(false);

    }

    public void SetPowerAndPercent(string power,string percent)
    {
        Power.text = power;
        Percent.text = percent;
    }

    public void SetPowerAndPercentOff()
    {
        Power.text = string.Empty;
        Percent.text = string.Empty;
    }

    public void SetAPText(string text)
    { 
        // The percent sign is added here, so callers pass only the number.
        AP.text = text +"%";
    }

    public void SetAllPowerTextOff()
    {
        Power.text = string.Empty;
        Percent.text = string.Empty;
        AP.text = string.Empty;
    }

    public void SetAPTextOff()
    {
        AP.text = string.Empty;
    }

    public void HideWorldButton()
    {
        WorldButton.SetActive(false);
    }

    public void ShowWorldButton()
    {
        WorldButton.SetActive(true);
    }

}









/// <summary>
/// Holds the Text components of one scoreboard row, indexed as SetEndScore expects.
/// </summary>
class PlayerTextContainer
{
    public Text[] score;
}
