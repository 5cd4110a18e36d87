/*
 * Player-side gold magnet: while MagnetActive is set, any trigger collider tagged "Gold" that
 * enters is handed to PlayerController.TriggerGold. Initialize stores the controller and starts
 * with the magnet off.
 */
using UnityEngine;

public class BoostMagnet : MonoBehaviour
{

    public PlayerController PlayerController { get; set; }

    public bool MagnetActive;
    public Transform MagnetTransform;
    public Transform DefaultTransform;

    public void Initialize(PlayerController playerController)
    {
        PlayerController = playerController;
        DeactiveMagnet();
    }

    public void ActiveMagnet()
    {
        MagnetActive = true;
    }

    public void DeactiveMagnet()
    {
        MagnetActive = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (MagnetActive && col.tag == "Gold")
        {
            PlayerController.TriggerGold(col.GetComponent<GoldInteraction>());
        }
    }
}
