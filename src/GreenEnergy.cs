/*
 * Scores a green orb touched by the player and then destroys it. An armed multiplier gives +10
 * score and no charge before being cleared. In the green form an orb gives +2 score; otherwise it
 * gives +1 score and one green charge while below 5.
 */
using UnityEngine;

public class GreenEnergy : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<AudioManager>().PlaySound("orb");
            if (PlayerManager.multiplier)
            {
                PlayerManager.score += 10;
                PlayerManager.multiplier = false;
            }
            else
            {
                if (PlayerManager.green)
                {
                    PlayerManager.score += 2;
                }
                else
                {
                    PlayerManager.score += 1;
                    if (PlayerManager.greenPoints < 5)
                    {
                        PlayerManager.greenPoints += 1;
                    }
                }
            }
            Destroy(gameObject);
        }
    }
}
