/*
 * Scores a red orb touched by the player and then destroys it. An armed multiplier gives +5 score
 * and up to two red charges and is used up. Otherwise the red form gives +2 score and no charge,
 * and any other state gives +1 score and a charge below 5.
 */
using UnityEngine;

public class RedEnergy : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<AudioManager>().PlaySound("orb");
            if (PlayerManager.multiplier)
            {
                PlayerManager.score += 5;
                if (PlayerManager.redPoints < 5)
                {
                    // Min caps the bonus: at 4 charges the sum of 6 is cut to 5.
                    PlayerManager.redPoints = Mathf.Min(PlayerManager.redPoints + 2, 5);
                }
                PlayerManager.multiplier = false;
            }
            else
            {
                if (PlayerManager.red)
                {
                    PlayerManager.score += 2;
                }
                else
                {
                    PlayerManager.score += 1;
                    if (PlayerManager.redPoints < 5)
                    {
                        PlayerManager.redPoints += 1;
                    }
                }
            }
            Destroy(gameObject);
        }
    }
}
