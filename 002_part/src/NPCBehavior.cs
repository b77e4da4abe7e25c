using UnityEngine;

public class NPCBehavior : MonoBehaviour
{
    [Header("Hareket Ayarları")]
    public float movementSpeed;
    public bool isMoving = false;
    public Transform visualRoot;

    [Header("Durum")]
    public bool isStunned = false; // Elmas toplandıysa true olacak

    [Header("Işın Ayarları")]
    public float rayDistance; // Önündeki zemini kontrol etme mesafesi
    public LayerMask groundLayer;
    public LayerMask stopLayers;

    public void GetStunned()
    {
        // Only sets the flag; nothing in this class reads it, so other scripts must check
        // isStunned.
        isStunned = true; // NPC artık potansiyel enerjiyi dönüştürmüyor
    }
}
