using UnityEngine;

public class Depositor : MonoBehaviour
{
    // Oyuncunun topladığı pil sayısı
    public int toplananPil = 0;
}
