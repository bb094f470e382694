using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{

    private Text countdownText;
    private float timeCount = 0;

    /// <summary>
    /// Remaining whole ticks before the next scene loads.
    /// </summary>
    private int countdown = 3;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
        // timeCount is reset to 0 and the overshoot is dropped, so each tick lasts slightly over a
        // second. After three ticks the scene at build index 1 loads.
        if (timeCount > 1) {
            timeCount = 0;
            countdown--;
            if (countdown <= 0) {
                Debug.Log("goto gamescreen");
                SceneManager.LoadScene(1);
            }
        }
    }
}
