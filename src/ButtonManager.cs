/*
 * Handles the pause, defeat, restart and menu controls. Escape toggles a pause panel, and the
 * defeat panel opens when the Timer reaches zero. Time.timeScale is set each frame to match the
 * current state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    [SerializeField] private GameObject PausePanel;
    [SerializeField] private GameObject DefeatPanel;
    private Timer time;
    [SerializeField] private bool paus;

    private void Start()
    {
        time = GameObject.Find("Canvas").GetComponent<Timer>();
    }

    private void Update()
    {
        // The time scale is reset each frame while unpaused. The defeat check below runs after
        // this reset, so a visible defeat panel still freezes the game.
        if (!paus)
        {
            Time.timeScale = 1;
        }
        if (time.Seconds == 0)
        {
            DefeatPanel.SetActive(true);
        }
        if (DefeatPanel.activeSelf)
        {
            Time.timeScale = 0;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (paus)
            {
                Continue();
            }
            else if (!paus)
            {
                Pause();
            }
        }
    }

    public void Menu()
    {
        // Restores normal time first, because pause or defeat may have left it at zero.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
    public void Pause()
    {
        PausePanel.SetActive(true);
        Time.timeScale = 0;
        paus = true;
    }
    public void Continue()
    {
        PausePanel.SetActive(false);
        Time.timeScale = 1;
        paus = false;
    }
    public void Restart()
    {
        // The scene load finishes later in the frame, so the time scale and pause flag below are
        // still reset.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1;
        paus = false;
    }
}
