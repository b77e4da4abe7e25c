using UnityEngine;
using UnityEngine.SceneManagement; // Sahneler arası geçiş için bu şart
using System.Collections; // Coroutine (Zamanlayıcı) için bu şart

public class LevelFinish : MonoBehaviour
{
    [Header("Ayarlar")]
    public string sonrakiBolumAdi; // Oyncu görmeyecek, kod içinde dolacak

    [Header("Ses")]
    public AudioClip basariSesi; // Bez fırlatırken çalacak ses
    private AudioSource audioSource;

    [Header("UI (Kararma Efekti)")]
    public CanvasGroup siyahEkranPaneli; // Ekranı kararttıracağımız panel
    public float beklemeSuresi = 2f; // Kaç saniyede kararsın?

    /// <summary>
    /// Set before the coroutine starts so a second trigger contact in the same or a later frame
    /// cannot start another fade and scene load.
    /// </summary>
    private bool bolumBitti = false; // Çift tetiklenmeyi önlemek için

    void Start()
    {
        // Ses objesini hazırla
        audioSource = GetComponent<AudioSource>();
        // Adds an AudioSource when none exists, so PlayOneShot in the coroutine always has a
        // source to play through.
        if (audioSource == null) audioSource = gameObject.AddComponent<AudioSource>();

        // Başlangıçta ekranın şeffaf ve etkileşimsiz olduğundan emin ol
        if (siyahEkranPaneli != null)
        {
            siyahEkranPaneli.alpha = 0f; // Tam şeffaf
            siyahEkranPaneli.blocksRaycasts = false; // Mouse etkileşimini bozmasın
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("1");
        // Dokunan "Player" mı? Ve biz zaten bitirmedik mi?
        if (other.CompareTag("Player") && !bolumBitti)
        {
            Debug.Log("2");
            bolumBitti = true;
            StartCoroutine(BolumSonuIslemleri());
        }
    }

    IEnumerator BolumSonuIslemleri()
    {
        // 1. Ses Çal
        if (basariSesi != null)
        {
            audioSource.PlayOneShot(basariSesi);
        }

        // 2. Bezi Görünmez Yap (Blink efekti için)
        GetComponent<SpriteRenderer>().enabled = false;
        // The collider is disabled as well as the sprite, so the trigger cannot fire again while
        // the fade runs.
        GetComponent<Collider2D>().enabled = false; // Tetikleyiciyi kapat

        // 3. Ekranı Kararttır (Fade Out)
        float gecenSure = 0;

        // With beklemeSuresi at zero or below the loop never runs and the panel jumps straight to
        // full black. At 2 seconds and 60 frames per second, alpha climbs by about 0.008 per
        // frame.
        while (gecenSure < beklemeSuresi)
        {
            gecenSure += Time.deltaTime;

            if (siyahEkranPaneli != null)
            {
                // Alpha değerini 0'dan 1'e doğru artır
                // (gecenSure / beklemeSuresi) ifadesi 0 ile 1 arasında yüzde sayar
                siyahEkranPaneli.alpha = gecenSure / beklemeSuresi;
            }

            yield return null; // Bir sonraki kareye geç
        }

        // Garanti olsun diye tam siyah yap
        if (siyahEkranPaneli != null) siyahEkranPaneli.alpha = 1f;

        // 4. Sahneyi Değiştir
        SceneManager.LoadScene(sonrakiBolumAdi);
    }
}
