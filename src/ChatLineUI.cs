/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class ChatLineUI : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
