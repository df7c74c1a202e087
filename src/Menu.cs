/*
 * Adds click listeners in Start: the first button loads "GameScene" and the second loads
 * "EndScene".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public Button yourButton;

    public Button endGame;

    void Start()
    {
        Button btn = yourButton.GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);

        Button endBtn = endGame.GetComponent<Button>();
        endBtn.onClick.AddListener(ApplicationQuit);
    }

    void TaskOnClick()
    {
        SceneManager.LoadScene("GameScene");
    }

    void ApplicationQuit()
    {
        SceneManager.LoadScene("EndScene");
    }
}
