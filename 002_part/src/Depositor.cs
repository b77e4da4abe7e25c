using UnityEngine;

public class Depositor : MonoBehaviour
{
    // Oyuncunun taşıdığı pil sayısı (LevelFinish kapıda bunu okur)
    public int toplananPil = 0;

    // "Pil" etiketli bir pile değince say ve pili kapat, böylece her pil bir kez sayılır
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Pil"))
        {
            toplananPil++;
            other.gameObject.SetActive(false);
        }
    }
}
