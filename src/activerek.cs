/*
 * Keeps the full banner hidden and the game UI shown. As soon as any key is held, it restores the
 * game UI and normal time and disables itself.
 */
using UnityEngine;

public class activerek : MonoBehaviour
{
    public GameObject fullbaner;
    public GameObject gameui;
    bool totorial;

    void Start ()
    {
        totorial = false;
        fullbaner.SetActive (false);
        gameui.SetActive (true);
    }


	void Update ()
    {
      // Nothing sets totorial to true, so this branch is not reached.
      if (totorial == true)
        {
            fullbaner.SetActive (true);
            gameui.SetActive (false);
            Time.timeScale = 0;
        }
      // Input.anyKey is true while any key or mouse button is held, so it also covers the Space
      // check.
      if (Input.GetKeyDown(KeyCode.Space) || Input.anyKey)
      {
          Exit();
      }

	}
    public void Exit()
    {
        gameui.SetActive (true);
        fullbaner.SetActive (false);
        totorial = false;
        Time.timeScale = 1;
        // Disabling stops Update, so Exit runs only once from here. It is public so a UI button
        // can call it.
        this.enabled = false;
    }

   }
