/*
 * Declares KTManager, a MonoSingleton component with an inspector-assigned button texture and
 * public ShowKT and Login entry points.
 */
using UnityEngine;
using IxdeZo;

public class KTManager : MonoSingleton<KTManager>
{
    [SerializeField]
    Texture buttonTexture;
    // Use this for initialization
    void Start()
    {
    }

    void OnGUI()
    {
    }

    public void ShowKT()
    {
    }

    public void Login()
    {
    }
}
