/*
 * Wires a UI button so that clicking it deletes the saved Checkpoint key and loads the FinalMenu
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndMenu : MonoBehaviour {
    public UnityEngine.UI.Button yourButton;
    // Start is called before the first frame update
    void Start() {
        // yourButton must be assigned in the Inspector, or this line throws a null reference.
        Button btn = yourButton.GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick() {
        PlayerPrefs.DeleteKey("Checkpoint");
        SceneManager.LoadScene("FinalMenu");
    }
}
