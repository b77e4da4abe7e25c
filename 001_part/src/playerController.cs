using UnityEngine;
using System.Collections;

public class playerController : MonoBehaviour
{
    // Maske çeşitlerini Inspector'dan seçebilmek için
    public enum MaskType { Normal, Mutlu, Sinirli }

    [Header("Maske / Yetenek")]
    public MaskType currentMask;

    [Header("Hareket Ayarları")]
    public float moveSpeed = 8f;
    public float accelerationTime = 0.1f;
    public float jumpForce = 12f;
    private float currentVelocityX;

    [Header("Karakter Türü")]
    public bool isGhost = false;

    [Header("Dash Ayarları")]
    public float dashSpeed = 20f;    // Atılma gücü
    public float dashDuration = 0.2f; // Atılma süresi
    public float dashCooldown = 1f;
    private bool canDash = true;      // Bekleme süresi için
    private bool isDashing = false;   // Şu an dashte miyiz?

    private bool isPossessing = false;
    private Animator anim;

    [Header("Possess (Ele Geçirme) Ayarları")]
    public float possessDelay = 1f;

    [Header("Kutu Etkileşimi")]
    public float grabDistance = 0.8f;
    public LayerMask boxLayer;

    private GameObject grabbedBox;
    private FixedJoint2D joint;

    [Header("Görsel")]
    public Transform visualRoot;

    [Header("Zemin Kontrolü")]
    public Transform groundCheck; // Ayaklar
    public float checkRadius = 0.2f; // Dairenin yarıçapı
    public LayerMask groundLayer; // Zemin katmanı
    private bool isGrounded;

    [Header("Ele Geçirme (Possession)")]
    public float interactDistance = 2f;

    public LayerMask npcLayer;

    // Hayalet objesinin referansı
    public static GameObject ghostObject;

    private Rigidbody2D rb;
    private float horizontalInput;
    
    private NPCBehavior myNPCBrain;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Interpolation smooths the body's rendered movement between physics steps, so motion
        // looks smooth to the camera that follows it in LateUpdate.
        rb.interpolation = RigidbodyInterpolation2D.Interpolate;

        // Animator Bulma
        // visualRoot atanmamışsa otomatik bulsun diye:
        if (visualRoot == null) visualRoot = transform;

        // Animatör genelde visualRoot (Robot) üzerindedir
        anim = visualRoot.GetComponent<Animator>();

        // Only a robot body keeps a reference to its NPCBehavior, so it can hand control back to
        // that script on Eject.
        if (!isGhost)
        {
            myNPCBrain = GetComponent<NPCBehavior>();
        }

        if (isGhost)
        {
            ghostObject = this.gameObject;
            CameraFollow.target = this.transform;
        }
    }

    // Aktifleşince Zombi Yap
    void OnEnable()
    {
        if (anim != null)
        {
            // Eğer bu hayalet DEĞİLSE (yani kabuk geçince açıldıysa)
            // Animatöre "Zombie ol" de.
            anim.SetBool("IsZombie", !isGhost);
        }
    }

    void Update()
    {
        // Eğer Possess animasyonu oynuyorsa (Bekliyorsa), inputları alma.
        if (isPossessing) return;

        if (isDashing) return;

        if (groundCheck != null)
        {
            // Dairesel bir algılayıcı atıyoruz
            isGrounded = Physics2D.OverlapCircle(groundCheck.position, checkRadius, groundLayer);
        }

        // Yatay hareket inputunu al
        horizontalInput = Input.GetAxisRaw("Horizontal");

        Flip();

        // --- 1. ZIPLAMA (MUTLU MASKE) ---
        if (Input.GetKeyDown(KeyCode.W) && isGrounded)
        {
            float jumpPower = 1f; // Normal zıplama gücü

            // Eğer Hayaletsek ve Maske "Mutlu" ise gücü artır
            if (isGhost && currentMask == MaskType.Mutlu)
            {
                // The multiplier scales vertical velocity directly, so a jumpForce of 12 becomes
                // 24.
                jumpPower = 2f; // Mutlu Maske: 2 kat
                Debug.Log("Mutlu Maske: 2 Katı Zıplama!");
            }

            Jump(jumpPower);
        }

        // --- 2. DASH (SINIRLİ MASKE) ---
        if (Input.GetKeyDown(KeyCode.LeftShift) && isGhost && currentMask == MaskType.Sinirli)
        {
            if (canDash)
            {
                StartCoroutine(DashMechanic());
                Debug.Log("Sinirli Maske: Dash Atıldı!");
            }
        }

        // Animasyon
        if (anim != null)
            anim.SetFloat("Speed", Mathf.Abs(horizontalInput));

        // Zombi Ele Geçirme (F Tuşu)
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (isGhost)
            {
                // Şeytan (Hayalet) ele geçiriyor
                if (!isPossessing)
                {
                    StartCoroutine(PossessSequence());
                }
            }
            else
            {
                // Zombi tahliye oluyor (Hayalete dönüşüyor)
                Eject();
            }
        }

        // E TUŞU (Tut/Bırak)
        if (Input.GetKeyDown(KeyCode.E) && !isGhost)
        {
            // The joint's existence is what marks a box as held. Grabbing needs the character to
            // be grounded, but releasing does not.
            if (joint == null)
            {
                if (isGrounded)
                {
                    TryGrab();
                }
            }
            else
            {
                ReleaseGrab();
            }
        }
    }
    void FixedUpdate()
    {
        //eğer Possess animasyonu oynuyorsa Game Object hareket etmesin
        if (isPossessing) return;

        // Dash yapıyorsak normal hareketi engelle
        if (isDashing) return;

        // Yatay hareket
        float targetVelocityX = horizontalInput * moveSpeed;
        // SmoothDamp keeps its running velocity in currentVelocityX between calls. With
        // accelerationTime at 0.1, the body reaches most of the target speed within a few tenths
        // of a second.
        float newVelocityX = Mathf.SmoothDamp(rb.linearVelocity.x, targetVelocityX, ref currentVelocityX, accelerationTime);
        rb.linearVelocity = new Vector2(newVelocityX, rb.linearVelocity.y);
    }

    void Jump(float multiplier) // float amount parametresi alır
    {
        // Normal jumpForce * Gelen Çarpan (1 veya 2)
        rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce * multiplier);
    }
    IEnumerator DashMechanic()
    {
        canDash = false;
        isDashing = true;

        // Yerçekimini geçici olarak kapat (Havada daha düz gitsin diye)
        float originalGravity = rb.gravityScale;
        // The original gravity is saved first so it can be restored after the dash. The velocity
        // is also zeroed afterwards so the dash speed does not carry over.
        rb.gravityScale = 0f;

        // Hangi yöne bakıyorsak oraya doğru
        float direction = Mathf.Sign(visualRoot.localScale.x);

        // Hızı fırlat
        rb.linearVelocity = new Vector2(direction * dashSpeed, 0f);

        // Süre kadar bekle
        yield return new WaitForSeconds(dashDuration);

        // İşlem bitince resetle
        rb.gravityScale = originalGravity;
        rb.linearVelocity = Vector2.zero; // Hızı kes
        isDashing = false;

        // Bekleme süresi
        yield return new WaitForSeconds(dashCooldown);
        // canDash becomes true again only after dashDuration plus dashCooldown, which is 1.2
        // seconds with the defaults.
        canDash = true;
    }

    void Flip()
    {
        // Kutudan çekiyorsak dönmeyi engelle
        if (joint != null) return;

        // Keeps the existing scale magnitude and applies only the sign of the input. The z scale
        // is forced to 1.
        if (horizontalInput != 0)
        {
            float dir = horizontalInput > 0 ? 1 : -1;
            float width = Mathf.Abs(visualRoot.localScale.x);
            visualRoot.localScale = new Vector3(dir * width, visualRoot.localScale.y, 1);
        }
    }

    // --- Possession Mantığı ---
    void TryPossess()
    {
        // The ray starts 0.5 units in front of the body, so the ghost's own collider is not the
        // first thing it hits.
        float dir = Mathf.Sign(visualRoot.localScale.x);

        RaycastHit2D hit = Physics2D.Raycast(
             transform.position + new Vector3(dir * 0.5f, 0, 0),
             Vector2.right * dir,
             interactDistance,
             npcLayer
         );
        if (hit.collider != null)
        {
            // Çarptığımız nesnede player ve npc brain scriptleri mi var
            playerController zombiePlayerScript = hit.collider.GetComponent<playerController>();
            NPCBehavior npcBrain = hit.collider.GetComponent<NPCBehavior>();

            // Possession needs both scripts on the hit object and a robot that is not stunned, so
            // a robot that was just left cannot be taken again until its stun ends.
            if (zombiePlayerScript != null && npcBrain != null && !npcBrain.isStunned)
            {
                // ZOMBİYİ UYANDIR
                npcBrain.enabled = false;
                zombiePlayerScript.isGhost = false;
                zombiePlayerScript.enabled = true;

                CameraFollow.target = hit.collider.transform;
                // The ghost is deactivated rather than destroyed. Eject depends on the static
                // ghostObject reference to bring it back.
                gameObject.SetActive(false);
            }
        }
    }
    // Zombiden çıkma işlemi
    void Eject()
    {
        if (ghostObject != null)
        {
            // Hayaleti zombinin olduğu yere ışınla
            ghostObject.transform.position = transform.position;

            // Hayaleti aç (Böylece OnEnable çalışacak ve hayaletin scriptindeki OnEnable kodu devreye girecek)
            ghostObject.SetActive(true);

            // --- ÖZELLİK: MASKE TRANSFERİ ---
            // Zombinin taktığı maske, çıkan hayalete aktarılır.
            playerController ghostScript = ghostObject.GetComponent<playerController>();
            if (ghostScript != null)
            {
                ghostScript.currentMask = this.currentMask;
            }

            // Kamerayı hayalete çevir
            CameraFollow.target = ghostObject.transform;

            if (myNPCBrain != null)
            {
                myNPCBrain.enabled = true;
                // The robot's brain is re-enabled before the stun starts. Its OnEnable clears
                // isStunned and restarts movement, and GetStunned then stops it again.
                myNPCBrain.GetStunned();
            }

            // Zombiyi durdur
            rb.linearVelocity = Vector2.zero; //hız sıfırlama
            horizontalInput = 0f; // input sıfırlama
            ReleaseGrab(); // Tutulan kutu robota yapışık kalmasın

            // The robot's anim is used here without a null check, unlike elsewhere in this class.
            anim.SetFloat("Speed", 0f);
            anim.SetBool("IsZombie", false);

            // Bu scripti kapat
            this.enabled = false;
        }
    }

    void TryGrab()
    {
        // 1. Bakma Yönünü Belirle
        float direction = Mathf.Sign(visualRoot.localScale.x);

        // 2. Işını Gönder
        RaycastHit2D hit = Physics2D.Raycast(
            transform.position + new Vector3(0, -0.5f, 0),
            Vector2.right * direction, // Bakılan yöne gönderiyoruz
            grabDistance,
            boxLayer
        );

        if (hit.collider != null)
        {
            grabbedBox = hit.collider.gameObject;

            // 3. KİLER (JOINT) SİSTEMİ
            joint = gameObject.AddComponent<FixedJoint2D>();
            // The box's Rigidbody2D is taken from the hit object. Locking its rotation keeps it
            // upright while it is held.
            joint.connectedBody = grabbedBox.GetComponent<Rigidbody2D>();

            // 4. KUTU DÜZGÜN DURSUN (FİZİK ÇÖZÜMÜ)
            grabbedBox.GetComponent<Rigidbody2D>().freezeRotation = true;
        }
    }

    void ReleaseGrab()
    {
        if (joint != null)
        {
            Destroy(joint);
            // Kutu bırakılınca yine serbestçe dönebilsin
            grabbedBox.GetComponent<Rigidbody2D>().freezeRotation = false;
        }
        grabbedBox = null;
    }

    // --- Sinematik Possess Akışı ---

    IEnumerator PossessSequence()
    {
        isPossessing = true; // Kontrolü devret
        // The ghost stands still for possessDelay seconds. The target is only checked after that
        // wait, in the direction the ghost is then facing.
        rb.linearVelocity = Vector2.zero; // Hızı kes

        // --- KOŞMA SORUNU ÇÖZÜMÜ ---
        // Animasyon parametresini sıfırlıyoruz ki, "GhostAttack" animasyonu 
        // çalışırken yan tarafta "Koşu" animasyonu tetiklenmesin.
        if (anim != null)
        {
            anim.SetFloat("Speed", 0f);
        }

        // Ataklama animasyonu (Robot katı oluyor)
        if (anim != null) anim.SetTrigger("GhostAttack");

        // Bekleme
        yield return new WaitForSeconds(possessDelay);

        // Kontrolü geri al
        isPossessing = false;

        // Ele geçirme
        TryPossess(); // Ele geçirmeyi şimdi yaptırıyoruz
    }

    void OnDrawGizmos()
    {
        // visualRoot atanmamışsa çizme
        if (visualRoot == null) return;

        Gizmos.color = Color.red;

        // 1. GÖRSELİ bakma yönünü belirle
        float dir = Mathf.Sign(visualRoot.localScale.x);

        // Başlangıç noktasını (Yani raycast'in attığı o küçük öne çıkıntı)
        // Not: Bunu yapmazsam çizgi oyuncunun içinden başlıyor, öne çıkınca orada kalıyordu.
        Vector2 origin = (Vector2)transform.position + new Vector2(dir * 0.5f, 0);

        // Bitiş noktasını hesapla
        Vector2 finishPoint = origin + Vector2.right * dir * interactDistance;

        // Çizgiyi çiz
        Gizmos.DrawLine(origin, finishPoint);
        Gizmos.DrawWireSphere(finishPoint, 0.1f);

        // --- AYNISINI KUTU TUTMA MESAFESİ İÇİN DE YAPALIM ---
        if (!isGhost)
        {
            Gizmos.color = Color.yellow; // Kutu ışını sarı olsun

            // Kutu ışını biraz daha aşağıdan (-0.5f) ve değişken yönde çıkar
            Vector2 grabOrigin = (Vector2)transform.position + new Vector2(0, -0.5f);
            Vector2 grabFinish = grabOrigin + Vector2.right * dir * grabDistance;

            Gizmos.DrawLine(grabOrigin, grabFinish);

            // Uçta ufak bir dikey çizgi daha çizelim
            Gizmos.DrawLine(grabFinish, grabFinish + Vector2.up * 0.2f);
        }
    }

    
}
