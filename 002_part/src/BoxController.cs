using UnityEngine;

public class BoxController : MonoBehaviour
{
    // Kutunun görsel kökü (hayalet dönünce bu da döner)
    public Transform visualRoot;
}
