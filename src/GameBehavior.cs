/*
 * Keeps the score label, a saved high score and the music volumes in step with the game state.
 */
using TMPro;
using UnityEngine;

public class GameBehavior : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Sc;
    [SerializeField] private TextMeshProUGUI HigSc;
    [SerializeField] private AudioSource MusicGame;
    [SerializeField] private AudioSource DefeatGame;
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject DefeatMenu;

    private int _Score;
    private int HighScore;

    /// <summary>
    /// Setting Score also rewrites the score label, so Movement updates the display just by adding
    /// points.
    /// </summary>
    public int Score
    {
        get { return _Score; }
        set
        {
            _Score = value;
            Sc.text = "Счёт:" + "  " +_Score.ToString();
        }
    }
    private void Update()
    {
        HighScore = _Score;

        // The saved value only grows. With 500 stored, a score of 300 leaves it unchanged, while
        // 600 replaces it.
        if (PlayerPrefs.GetInt("_Score") <= HighScore)
        {
            PlayerPrefs.SetInt("_Score", HighScore);
        }
        HigSc.text = "РЕКОРД:" + "  " + PlayerPrefs.GetInt("_Score");

        if (pauseMenu.activeSelf)
        {
            MusicGame.volume = 0.1f;
        }
        else
        {
            MusicGame.volume = 0.3f;
        }

        // This check comes after the pause branch, so defeat overrides it: the music is muted and
        // the defeat audio is raised to 0.3.
        if (DefeatMenu.activeSelf)
        {
            MusicGame.volume = 0;
            DefeatGame.volume = 0.3f;
        }
    }
}
