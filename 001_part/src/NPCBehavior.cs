/*
 * Patrols an NPC left and right and turns it around at ledges, at obstacles and on bumping into
 * another NPC. Each physics step first runs the edge check, which may call Flip, and then sets
 * velocity from movementSpeed unless the NPC is stunned or stopped. Flip keeps the sign of
 * movementSpeed and the mirroring of the transform in step. GetStunned freezes the NPC for five
 * seconds through isStunned, which both FixedUpdate and the collision handler read.
 */
using UnityEngine;
using System.Collections;

public class NPCBehavior : MonoBehaviour
{
    [Header("Hareket Ayarları")]
    public float movementSpeed = 2.5f;
    public bool isMoving = true;

    public Transform visualRoot; // Robot'un içindeki Root buraya

    [Header("Işın Ayarları")]
    public float rayDistance = 1.5f;
    public LayerMask groundLayer;
    public LayerMask stopLayers;

    [Header("Durum")]
    public bool isStunned = false;

    private Rigidbody2D rb;
    private Animator anim; // Animasyon kontrolü

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        // Animator'ü bul (Önce visualRoot üzerinde, yoksa alt objelerde)
        if (visualRoot != null)
        {
            anim = visualRoot.GetComponent<Animator>();
        }
        else
        {
            anim = GetComponentInChildren<Animator>();
        }

        isMoving = true;
    }
    /// <summary>
    /// OnEnable runs before Start on the first activation, so rb can still be null here; on later
    /// re-enables this clears leftover velocity and stun.
    /// </summary>
    void OnEnable()
    {
        // Hız ve durum sıfırlaması
        if (rb != null) rb.linearVelocity = Vector2.zero;
        isMoving = true;
        isStunned = false;
    }

    void FixedUpdate()
    {
        // The edge check runs before the stun check, so a stunned NPC can still flip direction.
        CheckForEdgeAndObstacles();

        // --- HAREKET BÖLÜMÜ ---
        if (isStunned)
        {
            rb.linearVelocity = Vector2.zero;
            // Stun sırasında animasyon durmalı
            if (anim != null) anim.SetFloat("Speed", 0);
            return;
        }

        if (isMoving)
        {
            // Only x is set and y is kept so gravity keeps acting; the sign of movementSpeed picks
            // the direction.
            rb.linearVelocity = new Vector2(movementSpeed, rb.linearVelocity.y);
            // Animasyona hareket bilgisi ver
            if (anim != null) anim.SetFloat("Speed", Mathf.Abs(movementSpeed));
        }
        else
        {
            rb.linearVelocity = new Vector2(0, rb.linearVelocity.y);
            if (anim != null) anim.SetFloat("Speed", 0);
        }
    }

    void CheckForEdgeAndObstacles()
    {
        // 1. Açı ve Yön Ayarları
        float angle = 40f;
        // With speed 2.5 the angle is +40, and rotating down by it gives about (0.64, -0.77), so
        // the ray looks down and ahead in the walking direction.
        float rayAngle = movementSpeed > 0 ? angle : -angle;

        // Işını döndür
        Vector3 rayDirection = Quaternion.Euler(0, 0, rayAngle) * Vector2.down;

        // 2. Katman Birleştirme (Ground + Stop)
        LayerMask combinedLayer = groundLayer | stopLayers;

        // 3. Işını Gönder
        RaycastHit2D hit = Physics2D.Raycast(transform.position, rayDirection, rayDistance, combinedLayer);

        // --- DEBUG: Işını Görselleştir (Scene sekmesinde görünür) ---
        Color debugColor = hit.collider != null ? Color.green : Color.red;
        Debug.DrawRay(transform.position, rayDirection * rayDistance, debugColor);

        // 4. Mantık: Sadece bir şeye ÇARPIYORSA kontrol et
        if (hit.collider != null)
        {
            // Eğer çarptığımız şey "stopLayers" listesinde varsa -> DÖN
            if ((1 << hit.collider.gameObject.layer & stopLayers) != 0)
            {
                Flip();
            }
        }
        else
        {
            // Hiçbir şeye çarpmıyorsa (HAVA BOŞLUĞU) -> DÖN
            Flip();
        }
    }
    public void GetStunned()
    {
        // Without this guard a second routine would overlap and end the stun early.
        if (!isStunned)
        {
            StartCoroutine(StunRoutine());
        }
    }

    IEnumerator StunRoutine()
    {
        isStunned = true;
        rb.linearVelocity = Vector2.zero;

        // Stun'a girince animatöre "Hareket etme" diyoruz
        if (anim != null) anim.SetFloat("Speed", 0f);

        if (visualRoot != null)
            visualRoot.rotation = Quaternion.Euler(0f, 0f, 90f);

        yield return new WaitForSeconds(5f);

        if (visualRoot != null)
            visualRoot.rotation = Quaternion.identity;

        isStunned = false;
    }

    void Flip()
    {
        // Negating the speed and mirroring x together keep the ray direction and the sprite facing
        // matched.
        movementSpeed *= -1;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (isStunned)
        {
            return;
        }

        // Each NPC in the collision gets this callback, so both turn around.
        if (collision.gameObject.GetComponent<NPCBehavior>() != null)
        {
            Flip();
        }
    }
}
