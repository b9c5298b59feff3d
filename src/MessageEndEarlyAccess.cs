/*
 * Hides the assigned This object whenever OnClick is called.
 */
using UnityEngine;

public class MessageEndEarlyAccess : MonoBehaviour
{
    public GameObject This;

    public void OnClick()
    {
        This.SetActive(false);
    }
}
