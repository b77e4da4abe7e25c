using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    // Start butonuna tıklayınca çağrılır
    public void OyunaBasla()
    {
        // Build Settings'de 1. sırada oyun sahnesi olmalı
        SceneManager.LoadScene(1);
    }

    // Quit butonuna tıklayınca çağrılır
    public void OyundanCik()
    {
        // Quitting has no effect inside the editor, so the log line is the only visible sign
        // there.
        Application.Quit();
        Debug.Log("Oyun kapatıldı."); // Editörde çalışmaz, sadece build'de
    }
}
