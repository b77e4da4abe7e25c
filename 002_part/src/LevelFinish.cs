using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections; // Coroutine için gerekli
using UnityEngine.UI;

public class LevelFinish : MonoBehaviour
{
    [Header("Ayarlar")]
    public string sonrakiBolumAdi;
    public float beklemeSuresi = 3.0f; // Kapı açılıp ne zaman sahneyi değiştirsin?

    [Header("Ses")]
    public AudioClip basariSesi;

    [Header("UI (Kararma Efekti)")]
    public CanvasGroup siyahEkranPaneli; // Editörden Image atamak yerine bunu atayacağız

    private bool bolumBitti = false; // Çift tetiklenmeyi önlemek için

    // Player kapıya (içindeki colliderlar) girince çalışır
    // IsTrigger kutucuğu işaretli olmalı colliderda
    void OnTriggerEnter2D(Collider2D diger)
    {
        // Eğer player'ın objesinde depositor scripti varsa
        if (diger.GetComponent<Depositor>())
        {
            // Same component as the check above, fetched a second time.
            Depositor deposit = diger.GetComponent<Depositor>();

            // Eğer playerın üzerine geçmiş olduğu objenin envanterindeki pil sayısı iki ise (oyun 2. bölüme gidecek kadar ilerlemiş ise)
            if (deposit.toplananPil == 2 && !bolumBitti)
            {
                bolumBitti = true;
                StartCoroutine(BolumGecmeSureci());
            }          
        }
    }

    IEnumerator BolumGecmeSureci()
    {
        // Kapı açılınca ses çıkar
        GetComponent<AudioSource>().PlayOneShot(basariSesi);

        // Efektin gitmesi için biraz bekle (Slow motion gibi veya dramatik duraklama)
        yield return new WaitForSeconds(beklemeSuresi);

        // Ekranı kaydırarak kararma efekti
        float kararmaSuresi = 1.0f; // Kaç saniyede kararsın?
        // The fade runs on scaled time, so at timeScale 0 it never finishes and the scene never
        // loads.
        float gecenSure = 0f;
        
        // Süre dolana kadar döngüye gir
        while (gecenSure < kararmaSuresi)
        {
            gecenSure += Time.deltaTime;

            // Alpha'yı artır cünkü geçen süre artıyor ve hep yukarı değer verir (cbsulutta fade out yapacağı için gerekli)
            siyahEkranPaneli.alpha = Mathf.Clamp01(gecenSure / kararmaSuresi); // 0-1-1
            yield return null; // Bir sonraki freame'e geç
        }
        // Bölümü veya Menüyü separated_levels içindeki bu sahneyi açarak gönder
        SceneManager.LoadScene("separated_levels/" + sonrakiBolumAdi);
    }
}
