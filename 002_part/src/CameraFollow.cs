using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    /// <summary>
    /// Static, so every CameraFollow shares one target, and it must be assigned before anything
    /// reads it.
    /// </summary>
    public static Transform target; // Hedefimiz ne zaman değişirse buraya atıyoruz yoksa aşağıda gerekli scale kodunda player2d kendine atayamadığı için hata fırlatıyor
    [Header("Görüş Genişliği (Zoom)")]
    public float kameraGenisligi = 10;

    // Kameramızın sadece yan görüntüsünü almak için z kordinatı negatif tutulur
    public Vector3 offset = new Vector3(0f, 0f, -10f);
    
}
