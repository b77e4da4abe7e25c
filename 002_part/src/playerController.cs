using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class playerController : MonoBehaviour
{
    // Maske enumu oluştur
    public enum MaskType
    {
        Normal, // Varsayılan
        Mutlu,
        Sinirli
    }

    // Oyuncunun şu anki maskesi değişkeni
    [Header("Maske / Yetenek")]
    public MaskType currentMask = MaskType.Normal;


    [Header("Karakter Türü")]
    public bool isGhost = false; // Ghost mu yoksa Player mı?

    [Header("Hareket Ayarları")]
    public float moveSpeed; // hızı ölçen feature
    public float accelerationTime; // başlangıçtan max hıza çıkma zamanı
    public float jumpForce; // zıplarken ek olarak y ekseninde etki ettirilecek değer

    [Header("Dash Ayarları")]
    public float dashSpeed = 50f;
    public float dashDuration = 0.08f; // Ne kadar süre atsın?
    public float dashCooldown = 1f;    // Yeniden atmak için ne kadar beklesin?

    // Idle kontrolü
    private float _idleControl = 0f;

    // NPC'ye dönüşme 
    [Header("Possess (Ele Geçirme) Ayarları")]
    // Dokunduktan sonra ne kadar süre sonra dönüşür?
    public float possessDelay = 0.5f;
    // yetenek devam ederken spam yapılmasını önlemek için bool
    private bool _isPossessing;
    // Kutu kontrolü için (Ghost'a özel)
    [Header("Kutu Etkileşimi")]
    public float grabDistance = 0.5f; // Elin menzili (Hayalet elini kutuya uzattığında temas etmesi gerektiği için bir grab değeri belirleyeceğiz)
    public LayerMask boxLayer;        // Kutuları seçmek için katman
    private bool _grabPressed;        // M basışı Update'te saklanır, sonraki fizik adımında bir kez kullanılır

    [Header("Görsel")]
    public Transform visualRoot;      // Karakterin çocuğu olan Görsel Kök (Player sağa dönünce visualRoot'u da sağa döndür)
    private bool isFacingRight = false; // Yön takibi

    [Header("Zemin Kontrolü")]
    public Transform groundCheck;     // Ayaklarımızın dibine koyacağımız boş obje
    public float checkRadius = 0.2f;  // Algılama çapı
    public LayerMask groundLayer;     // Hangi katman zemin?

    private bool _canDash = true;      // Şu an atabilir miyim?
    private bool _isDashing = false;   // Şu an atıyor muyum?
    private Rigidbody2D _rb;

    // NPC
    [Header("Ele Geçirme (Possession)")]
    public float interactDistance = 2.0f; // Ghost'un NPC'ye ne kadar yakın olması gerektiğini belirleyeceğimiz uzaklık
    public LayerMask npcLayer; // Sadece yemleri bulması için

    /// <summary>
    /// Static, so it keeps the last ghost from Awake and points to a destroyed object after a scene
    /// load until a new ghost runs Awake.
    /// </summary>
    public static GameObject ghostObject;

    void Awake()
    {
        // Sarı pantolonlu objeyi bulup ghostObject'e attık
        if (isGhost == true) 
        {
            ghostObject = this.gameObject;
        }
    }

    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    // Hareket fizik dostu olsun diye FixedUpdate kullanıyoruz.
    void FixedUpdate()
    {
        // Yerdeysek TEK frame'lik olarak zincir aktif, yukarda baktıgımızda hareket kabiliyetimiz hala aktif oluyordu bugfix
        if (Physics2D.OverlapCircle(transform.position, checkRadius, groundLayer))
        {
            // Every FixedJoint2D access assumes the component exists on this object; without it
            // these lines throw each physics step.
            GetComponent<FixedJoint2D>().enabled = false;
        }
        else
        {
            // The joint is switched back on only while a box is attached, so an empty joint never
            // pins the body.
            if(GetComponent<FixedJoint2D>().connectedBody) // Player box'a yapıştıysa unfix yap
            GetComponent<FixedJoint2D>().enabled = true;
        }

        _idleControl += Time.deltaTime;

        // Dash yapıyorsa hiçbir şey yapma (çünkü hızı dash'e göre ayarlı)
        if (_isDashing == false)
        {
            // Yatay Hız
            float baseSpeed = isGhost ? moveSpeed * 3 : moveSpeed;

            // GetAxisRaw gives only -1, 0 or 1, so speed changes at once with no easing;
            // accelerationTime is not used here.
            float horizontal = Input.GetAxisRaw("Horizontal") * baseSpeed; // Eğer Axis olarak alırsak kademeli olmaktan çıkar

            // 2. Hareket Yönüne Göre Sprite dönüşümü
            HandleVisualFlip(horizontal);

            // play Idle cannot be done for other frames in current architecture. Decided to use different approach for idle

            _rb.velocity = new Vector2(horizontal, _rb.velocity.y); // y'yi değiştirerek diğer frameler için zıplama kabiliyeti kullandırma
        }

        // Release kutu
        if(isGhost && GetComponent<FixedJoint2D>().connectedBody && _grabPressed)
        {
            GetComponent<FixedJoint2D>().connectedBody = null;
        }

        // Ghost kutu kontrolü
        else if(isGhost && GetComponent<Rigidbody2D>().velocity == Vector2.zero && _grabPressed)
        {
            // Kutu var mı diye kontrol et

            // Önümüzdeki ve zemine değmeyen collideri bul
            RaycastHit2D hit = Physics2D.Raycast(transform.position, isFacingRight ? Vector2.up : Vector2.down, grabDistance, boxLayer);

            // Karakter zemine değmiyorsa
            if (Physics2D.OverlapCircle(transform.position, checkRadius, groundLayer) == null)
            {
                // Karakter kutuya değdiğinde ve üst vücudu yukarda baktığında box'u çeker
                if(_rb.rotation > 65 && _rb.rotation < 115 && hit.collider != null)
                {
                    GetComponent<FixedJoint2D>().connectedBody = hit.collider.GetComponent<Rigidbody2D>();
                }
            }

        }
        _grabPressed = false; // Basış kullanıldı

    }

    void Update()
    {
        // ARTIK KARAKTER SÜREKLİ DÖNÜŞÜM YAPABİLECEK. HEM GHOSTUN HEM DE PLAYERIN YANINA MOUSE İLE GELDİĞİNDE
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // Possess always succeeds for the player, so unpossess is reached only by a ghost
            // standing too far from ghostObject.
            if (TryPossess() == false) // Dönüşüm yapılıp yapılmadığını kontrol et
                TryUnpossess(); // Yapılmadıysa tekrar player'a geri dön
        }

        // Jump (Player için, yerdeyken space'e tıklarsa zıplar)
        if (Input.GetKeyDown(KeyCode.Space) && isGhost == false && Physics2D.OverlapCircle(groundCheck.position, checkRadius, groundLayer))
        {
            _idleControl = 0f;

            // Önceki Y hızını koruyup üzerine jumpForce ekle
            _rb.velocity = new Vector2(_rb.velocity.x, jumpForce);
        }

        // Trigger dash ( Artık karakterin yüz yönüne de bakıyor yapılan dash, yönler de flip ediliyor )
        if (Input.GetKeyDown(KeyCode.K) && _canDash && _isDashing == false)
        {
            StartCoroutine(Dash());
        }

     
        

        // Kutu tuşu (FixedUpdate her karede bir kez çalışmaz, basış kaçmasın diye burada okunur)
        if (Input.GetKeyDown(KeyCode.M)) _grabPressed = true;

        // Maske tuşları
        if (Input.GetKeyDown(KeyCode.Alpha1)) currentMask = MaskType.Normal;
        if (Input.GetKeyDown(KeyCode.Alpha2)) currentMask = MaskType.Mutlu;
        if (Input.GetKeyDown(KeyCode.Alpha3)) currentMask = MaskType.Sinirli;
    }

    // Karakterin yüzü hangi yöne bakıyor?
    // Şu anki yön true ve flip ettik
    // Diyelim ki sol tuşa bastık hareket vektörü -1
    // Karakterin sol tarafa dönmesi lazım. (!isFacingRight) true
    // Flip et

    // Ama sağ tuşa tekrar basarsak.
    // Hareket vektörü 1 oluyor = sağa bakıyor.
    // "Sağa bakıyor muyuz?" -> Evet (isFacingRight = true)
    // Flip et.
    void HandleVisualFlip(float horizontal)
    {
        // Eğer sağa gidiyorsak ve sol tarafta duruyorsak -> Çevir
        if (horizontal > 0 && !isFacingRight)
        {
            Flip();
        }
        // Eğer sola gidiyorsak ve sağ tarafta duruyorsak -> Çevir
        else if (horizontal < 0 && isFacingRight)
        {
            Flip();
        }
    }


    // Flip işlemi (z ekseninde varlığı 180 derece çevirir)
    void Flip()
    {
        isFacingRight = !isFacingRight;
        Vector3 scaler = visualRoot.localScale;
        // Z is flipped rather than x; for a flat 2D sprite this changes nothing unless visualRoot
        // holds 3D or rotated content.
        scaler.z *= -1; // x ekseni yerine z ekseni çıktı (render olayıdır kafaya takmayın)
        visualRoot.localScale = scaler;


        if (GetComponent<FixedJoint2D>().connectedBody)
        {
            // The attached body must have a BoxController with a visualRoot set, or flipping while
            // holding it throws.
            scaler = GetComponent<FixedJoint2D>().connectedBody.GetComponent<BoxController>().visualRoot.localScale;
            scaler.z *= -1; // x ekseni yerine z ekseni çıktı (render olayıdır kafaya takmayın)
            GetComponent<FixedJoint2D>().connectedBody.GetComponent<BoxController>().visualRoot.localScale = scaler;
        }
    }

    bool TryPossess()
    {

        // This guard stops Tab spam while PossessEffect is running.
        if (_isPossessing) return false; // Eğer becerimiz aktifse veya cooldown'daysa çıkış yap

        // Eğer karakter türü player ise (NPC değilse)
        if (isGhost == false)
        {
            _isPossessing = true; // Şu an möbleyi ele geçirme efekti devam ediyor
            StartCoroutine(PossessEffect()); // Efekti burada gönder
            return true; // Tab'a basınca ghosta çevir
        }
        // Ghost Player'ı ele geçirebilir
        else if(isGhost == true && Vector2.Distance(this.gameObject.transform.position, ghostObject.transform.position) <= interactDistance)
        {
            _isPossessing = true; // Şu an möbleyi ele geçirme efekti devam ediyor
            StartCoroutine(PossessEffect()); // Efekti burada gönder
            return true; // Tab'a basınca playera geç
        }
        else
        {
            return false;
        }
    }

    IEnumerator PossessEffect() // tab'a basınca çalışır (player tab'a basarsa normal player NPC basarsa Ghost gidiyor)
    {
        // 1. Hareketi Durdur, ayrıca Input alınmayan alanlarda (zıplayıp havada Tab'a basarsa karakter havada kalP) yere in, dash yapmayı en başından gerekli olmadıkca engelle
        _rb.velocity = Vector2.zero;
        // Setting the dash flag stops FixedUpdate from writing velocity during the effect.
        _isDashing = true;

        // Geri çevrilemesin diye collider'a config vereceğiz
        GetComponent<BoxCollider2D>().size = new Vector2(0,0);

        // Iş başta alınan Inputlar taşıyorsa karakterin hareketini, taşımaması için hareket vektörünü 0 yapıyoruz
        GetComponent<playerController>().enabled = false;

        // Sıçrama efekti zaman alabilir, bitene kadar bekle
        yield return new WaitForSeconds(possessDelay);

        // Hâlâ aynı obje Ghost mu yoksa player NPCmi
        if (isGhost == false) 
        {
            // Player NPC'ye dönüştü
            currentMask = MaskType.Normal; // Player'ın maskesini normale al

            // The scene is loaded by name, and this object is destroyed with the old scene.
            SceneManager.LoadScene("Level2_NPC_control");
        }
        else
        {
            // Ghost Player'a dönüştü

            SceneManager.LoadScene("Level1_Player_control");
        }

        // Usually not reached because the load destroys this object; the flag resets because the
        // new scene makes a fresh instance.
        _isPossessing = false; // Efekti bitti artık de possess kullanabiliriz
    }

    // TEKRAR NPC'ye dönüşmek isteyince
    bool TryUnpossess()
    {
        // Kod basitliği bakımından aynı bölgede 2 adet karakter var, ikisininde yapması gereken aynı şeyler var, gerekli olan attribute ataması aşağıdaki satırlarda
        if (_isPossessing == true) return false; // Şu an dönüşüm devam ediyorsa

       

        _isPossessing = true; // Şu an dönüşüm olayı çalışıyor
        StartCoroutine(PossessEffect()); // Efekti başlat

        return true;
    }

    // DASH İşlemi
    IEnumerator Dash()
    {
        // 1. Hazırlık
        _canDash = false;
        _isDashing = true;

        // Hangi yöne? (Karakter neye bakıyorsa oraya fırla)
        float dashDirection = isFacingRight ? 1f : -1f;

        // 3. ANLIK HIZLANMA (Yapışkanlığı kırmak için bunu yapıyoruz)
        // Normal hızın 1.5 - 2 katı bir hızı, anlık olarak veriyoruz.
        _rb.velocity = new Vector2(dashDirection * dashSpeed, 0f);

        // 4. Hareket devam ediyor (Ama FixedUpdate hıza karışmasın diye bool'u true tutuyoruz)
        yield return new WaitForSeconds(dashDuration);

        // 5. Dash Bitti (Ritmi bozmuyoruz, yumuşak iniş)
        _isDashing = false;
        // This leaves gravityScale at 3 from now on, whatever it was set to before.
        _rb.gravityScale = 3f;
        _rb.velocity = new Vector2(0f, _rb.velocity.y);

        // 6. Bitti (Ritmi bozmuyoruz, yumuşak iniş)
        yield return new WaitForSeconds(dashCooldown);
        // The next dash is possible dashDuration + dashCooldown after the press: 0.08 + 1 = 1.08 s
        // with the defaults.
        _canDash = true;


    }

}
