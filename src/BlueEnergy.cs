/*
 * Scores a blue orb when the player touches it, then destroys the orb. An armed multiplier comes
 * first: it gives +5 score and up to 2 blue charges, capped at 5, and is then cleared. Otherwise
 * the blue form earns +2 score and no charge, and any other state earns +1 score and +1 charge
 * while below 5.
 */
using UnityEngine;

public class BlueEnergy : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<AudioManager>().PlaySound("orb");
            if (PlayerManager.multiplier)
            {
                PlayerManager.score += 5;

                if (PlayerManager.bluePoints < 5){
                    PlayerManager.bluePoints = Mathf.Min(PlayerManager.bluePoints + 2, 5);
                }
                PlayerManager.multiplier = false;
            }
            else
            {
                if (PlayerManager.blue)
                {
                    PlayerManager.score += 2;
                }
                else
                {
                    PlayerManager.score += 1;
                    if (PlayerManager.bluePoints < 5)
                    {
                        PlayerManager.bluePoints += 1;
                    }
                }
            }
            Destroy(gameObject);
        }
    }
}
