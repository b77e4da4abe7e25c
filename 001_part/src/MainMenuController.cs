using UnityEngine;
using UnityEngine.SceneManagement; // Sahne geçişi için bu şart

/// <summary>
/// The menu scene is expected to sit directly before the first level in the build order. OyunaBasla
/// loads buildIndex + 1, so from index 0 it loads index 1.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    // --- OYUNA BAŞLA ---
    // Bu fonksiyonu "Start" butonuna bağlayacağız.
    public void OyunaBasla()
    {
        // Şu anki sahnenin SIRA NUMARASINI bul ve 1 ekle.
        // Eğer Menü 0 numaradaysa, 1 numaradaki (Level 1) sahneyi açar.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    // --- OYUNDAN ÇIK ---
    // Bu fonksiyonu "Exit" butonuna bağlayacağız.
    public void OyundanCik()
    {
        Debug.Log("Oyundan çıkılıyor...");
        // Application.Quit has no effect inside the editor, so the log line is the only visible
        // sign there.
        Application.Quit(); // Oyunu bitirir
    }
}
