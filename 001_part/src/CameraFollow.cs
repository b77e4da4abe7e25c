using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Static, so any script can change who the camera follows. The last assignment wins across all
    /// instances.
    /// </summary>
    public static Transform target;
    public Vector3 offset = new Vector3(0f, 0f, -10f);

    [Header("Görüş Genişliği (Zoom)")]
    // Not: 5 değeri 16:9 için standart bir değerdir. 
    // Daha çok alan görmek istersen sayıyı büyüt (örn: 8), daha yakın istersen küçült (örn: 3).
    public float kameraGenisligi = 8f;

    private Camera cam;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        // --- ZOOM AYARI ---
        if (cam != null && cam.orthographic)
        {
            // Her karede buraya yazdığımız değeri zorla uygular.
            cam.orthographicSize = kameraGenisligi;
        }

        if (target == null) return;

        // Runs in LateUpdate so the camera uses the target's final position for the frame. The
        // default z of -10 keeps the camera in front of the 2D scene.
        transform.position = target.position + offset;
    }
}
